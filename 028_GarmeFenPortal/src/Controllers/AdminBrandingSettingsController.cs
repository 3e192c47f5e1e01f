/*
 * Accepts a file uploaded by a system administrator and stores it as one of the branding
 * resources, unless legacy branding is on or the appearance has already been customized. The
 * constructor keeps the injected services, and Upload checks them before it writes anything. It
 * then creates a blob from the file, saves it under the resource type parsed from the given name,
 * and clears the theming cache so that later requests see the new resource.
 */
using System.Web;
using System.Web.Mvc;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources.Blobs;
using GarmeFen.Core.Security;
using GarmeFen.Core.Settings.New;
using GarmeFen.Licensing;
using GarmeFen.Portal.Helpers;
using GarmeFen.Portal.Helpers.Branding;
using Pelvazo.Caching;
using Pelvazo.Text;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Routing;

namespace GarmeFen.Portal.Controllers
{
    [PelvazoRoute(OrganizationRoute = true, AllowAnonymous = true, AllowPreStartup = true)]
    [SystemAdministratorsOnly]
    public class AdminBrandingSettingsController : Controller
    {
        private IBrandingResourceRepository brandingResources;
        private IBlobFactory blobs;
        private IThemingCache theming;
        private LegacyBranding legacyBrandingSetting;
        private ILicensedFeaturesProvider licensedFeatures;
        private IBranding currentBranding;

        public AdminBrandingSettingsController(IBrandingResourceRepository brandingResourceRepository,
                                               IBlobFactory blobFactory,
                                               IThemingCache themingCache,
                                               LegacyBranding legacyBranding,
                                               ILicensedFeaturesProvider licensedFeaturesProvider,
                                               IBranding branding)
        {
            brandingResources = brandingResourceRepository;
            blobs = blobFactory;
            theming = themingCache;
            legacyBrandingSetting = legacyBranding;
            licensedFeatures = licensedFeaturesProvider;
            currentBranding = branding;
        }

        [PelvazoRoute(AllowPreStartup = true)]
        public void Upload(HttpPostedFileBase file, string resourceName)
        {
            // Both blocking cases return without any error or result, so a caller can't tell an
            // ignored upload from a saved one.
            if (legacyBrandingSetting || BrandingHasBeenCustomized)
            {
                return;
            }

            // Creating the blob, saving it and clearing the cache all happen inside this scope,
            // which is disposed when the block ends.
            using (new SystemUserContext())
            {
                var blob = blobs.CreateBlob(file);
                var resourceType = resourceName.ToEnum<BrandingResource>();
                brandingResources.Save(blob, resourceType);

                // Clearing after the save drops cached theming that was built from the previous
                // resource.
                theming.Clear();
            }
        }

        /// <summary>
        /// All three conditions must hold. For example, if the switch is enabled and the feature is
        /// licensed but the logo isn't custom, the result is false and the upload goes ahead.
        /// </summary>
        private bool BrandingHasBeenCustomized =>
            PortalSwitch.AppearanceCustomization.Enabled &&
            licensedFeatures.IsLicensed("GlobalPermissionAction.Customization") &&
            currentBranding.IsCustomLogo;
    }
}
