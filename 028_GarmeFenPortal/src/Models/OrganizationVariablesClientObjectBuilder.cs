/*
 * Builds the OrganizationVariables client object from injected settings, branding parameters and
 * the branding provider. The object holds the organization's id plus a branding model and a
 * settings model. Build creates both nested models fresh on each call through the Settings and
 * Branding properties. Setting values are therefore read at build time, not at construction.
 * ApplicationInsights on the result is left unset.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Core;
using GarmeFen.Core.Security;
using GarmeFen.Core.Settings.New;
using GarmeFen.Portal.Helpers.Branding;
using Pelvazo.Caching;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Scripts;

namespace GarmeFen.Portal.Models
{
	public class OrganizationVariablesClientObjectBuilder : IOrganizationVariablesClientObjectBuilder
	{
		private readonly IOrganization _organization;
		private readonly IBrandingParameters _brandingParameters;
		private readonly MapSettingsSetting _mapSettings;
		private readonly PreventConsumerDefaultDrillThrough _preventConsumerDefaultDrillThrough;
		private readonly LegacyDeployToCube _legacyDeployToCube;
		private readonly IUrlResolver _urlResolver;
		private readonly IBrandingProvider _branding;

		public OrganizationVariablesClientObjectBuilder(IOrganization organization,
			IBrandingProvider branding,
			IBrandingParameters brandingParameters,
			MapSettingsSetting mapSettings,
			PreventConsumerDefaultDrillThrough preventConsumerDefaultDrillThrough,
			LegacyDeployToCube legacyDeployToCube,
			IUrlResolver urlResolver)
		{
			_organization = organization;
			_branding = branding;
			_brandingParameters = brandingParameters;
			_mapSettings = mapSettings;
			_preventConsumerDefaultDrillThrough = preventConsumerDefaultDrillThrough;
			_legacyDeployToCube = legacyDeployToCube;
			_urlResolver = urlResolver;
		}

		public string Id => "OrganizationVariables";

		/// <summary>
		/// No cache dependency, sliding expiry and an empty cache key, the same as the other client
		/// object builders here.
		/// </summary>
		public PelvazoCacheDependency CacheDependency => null;

		public CacheExpireType CacheExpireType => CacheExpireType.Sliding;

		public string CacheKey => string.Empty;

		public object Build()
		{
			return new OrganizationVariablesViewModel
			{
				OrganizationId = _organization.Id.Value,
				Branding = Branding,
				Settings = Settings
			};
		}

		public bool OverridesExisting => true;

		/// <summary>
		/// Expression-bodied, so each access builds a new model.
		/// </summary>
		private OrganizationSettingsViewModel Settings => new OrganizationSettingsViewModel
		{
			MapSettings = _mapSettings.Value,
			ApplicationName = _brandingParameters.ApplicationName,
			PreventConsumerDefaultDrillThrough = _preventConsumerDefaultDrillThrough.Value,
			LegacyDeployToCube = _legacyDeployToCube.Value
		};

		private BrandingViewModel Branding => new BrandingViewModel
		{
			HelpBaseUrl = HelpUrlGenerator.DocsBaseUrl(),
			BrandId = _brandingParameters.BrandId,
			KnowledgeBaseUrl = _brandingParameters.KnowledgeBaseUrl,
			IsCustomLogo = _branding.For(_organization).IsCustomLogo,
			LogoUrl = _urlResolver.Action("LogoDarkBackground", "Branding"),
			DefaultColorScheme = _brandingParameters.ColorScheme
		};
	}
}
