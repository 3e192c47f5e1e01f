/*
 * Handles posts that change organization branding: uploaded images, theme colors and the
 * application name. Every write first checks that the current user may configure site settings in
 * the organization and that customization is licensed, and throws an HTTP 403 otherwise. Images
 * and colors are saved through the branding resource repository, followed by clearing the theming
 * cache. The application name is written into system settings instead and leaves the cache alone.
 */
using System.Web;
using System.Web.Mvc;
using System.Web.SessionState;
using GarmeFen.Core;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.Blobs;
using GarmeFen.Core.Security;
using GarmeFen.Core.Settings.New;
using GarmeFen.Portal.Helpers;
using GarmeFen.Portal.Client.Controller.Helpers;
using GarmeFen.Portal.Helpers.Branding;
using GarmeFen.Portal.WebServices.v60;
using GarmeFen.Resources.Themes;
using GarmeFen.Resources.Themes.ThemeComponents;
using GarmeFen.Licensing;
using Pelvazo.Collections;
using Pelvazo.Text;

namespace GarmeFen.Portal.Controllers
{
    public class ExternalBrandingSettingsController : Controller
    {
        private readonly IThemingCache _themingCache;
        private readonly ISecurityService _securityService;
        private readonly IBrandingResourceRepository _brandingResourceRepository;
        private readonly IImageValidator _imageValidator;
        private readonly ISystemSettingsStore _systemSettingsStore;
        private readonly BrandingParameters _systemBranding;
        private readonly IOrganization _organization;
        private readonly IUserProvider _user;
        private readonly IBlobFactory _blobFactory;
        private readonly ILicensedFeaturesProvider _licensedFeaturesProvider;

        public ExternalBrandingSettingsController(IThemingCache themingCache, ISecurityService securityService,
            IBrandingResourceRepository brandingResourceRepository, IImageValidator imageValidator, 
            ISystemSettingsStore systemSettingsStore, BrandingParameters systemBranding, IOrganization organization, IUserProvider user, IBlobFactory blobFactory, ILicensedFeaturesProvider licensedFeaturesProvider)
        {
            _themingCache = themingCache;
            _securityService = securityService;
            _brandingResourceRepository = brandingResourceRepository;
            _imageValidator = imageValidator;
            _systemSettingsStore = systemSettingsStore;
            _systemBranding = systemBranding;
            _organization = organization;
            _user = user;
            _blobFactory = blobFactory;
            _licensedFeaturesProvider = licensedFeaturesProvider;
        }

        /// <summary>
        /// Returns void, so a successful post has an empty response. Failures surface as exceptions
        /// from the permission check, enum parsing or image validation.
        /// </summary>
        [HttpPost]
        public void Upload(string resourceName)
        {
            SaveUploadedBlob(resourceName);
        }

        [HttpPost]
        public void SetColor(string brandingColor, string value)
        {
            // The color name is parsed into a Branding member before SaveThemeComponent runs its
            // permission check.
            var color = EnumTypeHelper.ToEnum<Branding>(brandingColor);
            SaveThemeComponent(color, value);
        }

        [HttpPost]
        public void SetApplicationName(string applicationName)
        {
            // Both conditions must hold. Lacking either the permission or the license throws the
            // same 403, with a Reason entry added to the exception data.
            if (!_securityService.CanPerform(_organization, GlobalPermissionAction.ConfigureSiteSettings, _user.User) || !_licensedFeaturesProvider.IsLicensed("GlobalPermissionAction.Customization"))
            {
                var exception = new HttpException(403, WebServiceText.NotLicensedToCustomizeApplication);
                exception.Data.Add("Reason", "Not licensed to customize application");
                throw exception;
            }

            // Starts from a fresh JsonBrandingParameters when no branding value is stored yet.
            var branding = _systemBranding.Value ?? new JsonBrandingParameters();
            // An empty string becomes null, so posting an empty name when none is set counts as
            // unchanged and skips the write.
            var newApplicationName = applicationName.NullIfEmpty();
            if (newApplicationName == branding.ApplicationName)
                return;
            branding.ApplicationName = newApplicationName;
            // Persists through a settings writer callback rather than the branding resource
            // repository.
            _systemSettingsStore.ChangeSettings(writer =>
                SettingWriter.Set(writer, _systemBranding, branding));
        }

        private void SaveThemeComponent(Branding themeComponent, string value)
        {
            if (!_securityService.CanPerform(_organization, GlobalPermissionAction.ConfigureSiteSettings, _user.User) || !_licensedFeaturesProvider.IsLicensed("GlobalPermissionAction.Customization"))
            {
                HttpException exception = new HttpException(403, WebServiceText.NotLicensedToCustomizeApplication);
                exception.Data.Add("Reason", "Not licensed to customize application");
                throw exception;
            }

            // Loads the stored theme, or an empty Theme when none exists, and changes only one
            // component, so the other stored components are kept.
            var theme = _brandingResourceRepository.Get<Theme>(BrandingResource.Theme)
                .Or(() => new Theme());
            theme[themeComponent] = value;
            _brandingResourceRepository.Save(theme, BrandingResource.Theme);
            // Runs only after the save, so the cache is emptied once the new theme is stored.
            _themingCache.Clear();
        }

        private void SaveUploadedBlob(string resourceName)
        {
            if (!_securityService.CanPerform(_organization, GlobalPermissionAction.ConfigureSiteSettings, _user.User) || !_licensedFeaturesProvider.IsLicensed("GlobalPermissionAction.Customization"))
            {
                var exception = new HttpException(403, WebServiceText.NotLicensedToCustomizeApplication);
                exception.Data.Add("Reason", "Not licensed to customize application");
                throw exception;
            }

            // resourceName selects the BrandingResource slot the blob is saved under.
            var resource = EnumTypeHelper.ToEnum<BrandingResource>(resourceName);
            var blob = CreateBlobFromFile(ReadUploadedImage());
            // With no uploaded file there is no blob, so the method returns without saving or
            // clearing the cache.
            if (blob == null)
                return;
            _brandingResourceRepository.Save(blob, resource);
            _themingCache.Clear();
        }

        private IFile ReadUploadedImage()
        {
            var uploadedFile = RequestHelper.ReadUploadedFile(Request);
            // Only a present file is validated. A missing file passes through as null, while data
            // that fails validation throws InvalidImageFileException.
            if (uploadedFile != null && !_imageValidator.IsValidImage(uploadedFile.Data))
            {
                throw new InvalidImageFileException();
            }
            return uploadedFile;
        }

        private Blob CreateBlobFromFile(IFile file)
        {
            return file != null ? _blobFactory.CreateBlob(file) : null;
        }
    }
}
