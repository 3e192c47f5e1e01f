/*
 * Produces the organization variables object for the client side. It combines the organization id,
 * branding values and several organization settings into one view model. Build creates fresh
 * Settings and Branding objects on every call, reading each injected setting at that moment. The
 * cache members report a year-long expiry, an empty key and a null cache dependency, and
 * OverridesExisting reports true.
 */
using GarmeFen.Core;
using GarmeFen.Core.Security;
using GarmeFen.Core.Settings.New;
using Pelvazo.Attributes;
using Pelvazo.Caching;
using Pelvazo.DependencyInjection;

using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Scripts;

namespace Pelvazo.Web.Core
{
    public class OrganizationVariablesClientObjectBuilder : IOrganizationVariablesClientObjectBuilder
    {
        private readonly IOrganization _organization;
        private readonly IBrandingParameters _brandingParameters;
        private readonly MapSettingsSetting _mapSettings;
        private readonly PreventConsumerDefaultDrillThrough _preventConsumerDefaultDrillThrough;
        private readonly LegacyDeployToCube _legacyDeployToCube;
        private readonly IUrlResolver _urlResolver;
        private readonly IHelpUrlGenerator _helpUrlGenerator;
    
        public OrganizationVariablesClientObjectBuilder(IOrganization organization,
            IBrandingParameters brandingParameters,
            MapSettingsSetting mapSettings, PreventConsumerDefaultDrillThrough preventConsumerDefaultDrillThrough,
            LegacyDeployToCube legacyDeployToCube, IOrganizationScopedProfile profile,
            IUrlResolver urlResolver, IHelpUrlGenerator helpUrlGenerator)
        {
            _organization = organization;
            _brandingParameters = brandingParameters;
            _mapSettings = mapSettings;
            _preventConsumerDefaultDrillThrough = preventConsumerDefaultDrillThrough;
            _legacyDeployToCube = legacyDeployToCube;
            _urlResolver = urlResolver;
            _helpUrlGenerator = helpUrlGenerator;
        }

        public string Id => "OrganizationVariables";
        public PelvazoCacheDependency CacheDependency => null;
        public CacheExpireType CacheExpireType => CacheExpireType.YearLong;
        public string CacheKey => string.Empty;

        public object Build()
        {
            return new OrganizationVariablesViewModel
            {
                OrganizationId = _organization.Id.Value,
                Branding = Branding,
                Settings = Settings,
            };
        }

        public bool OverridesExisting => true;

        /// <summary>
        /// Because this property is expression-bodied, each access builds a new settings object
        /// from the current setting values. The default API key property is not assigned here and
        /// keeps the initial value set in the view model.
        /// </summary>
        private OrganizationSettingsViewModel Settings => new OrganizationSettingsViewModel
        {
            MapSettings = _mapSettings.Value,
            ApplicationName = _brandingParameters.ApplicationName,
            PreventConsumerDefaultDrillThrough = _preventConsumerDefaultDrillThrough.Value,
            LegacyDeployToCube = _legacyDeployToCube.Value,
        };

        /// <summary>
        /// HelpBaseUrl comes from the help URL generator rather than the branding parameters.
        /// LogoUrl is resolved through the URL resolver from the names LogoDarkBackground and
        /// Branding, so it follows whatever routing that resolver applies.
        /// </summary>
        private BrandingViewModel Branding => new BrandingViewModel
        {
            HelpBaseUrl =  _helpUrlGenerator.LearningHubBaseUrl,
            BrandId = _brandingParameters.BrandId,
            KnowledgeBaseUrl = _brandingParameters.KnowledgeBaseUrl,
            LogoUrl = _urlResolver.Action("LogoDarkBackground", "Branding")
        };
    }
}
