/*
 * Chooses the branding for the current request or for a given organization. ForRequest takes the
 * organization from the request's organization source and falls back to SingularOrganization when
 * the source has none. With no organization at all, it returns the built-in default branding. For
 * also returns the default unless legacy branding or licensed appearance customization is on and
 * the organization exists. Otherwise it builds a ResourceBranding that reads the organization's
 * branding folder and falls back to the default branding, and wraps it in a CachedBranding keyed
 * by the organization's id.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Core;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using GarmeFen.Core.Settings.New;
using GarmeFen.Licensing;
using Pelvazo.Collections;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal.Helpers.Branding
{
	[InstancePerDependency(As = new[] { typeof(IBrandingProvider) })]
	internal class BrandingProvider : IBrandingProvider
	{
		private readonly DefaultBranding _defaultBranding;
		private readonly IResourcePathEncoder _resourcePathEncoder;
		private readonly IThemingCache _themingCache;
		private readonly IInsecureResourceService _insecureResourceService;
		private readonly IPolicyAccess _policyAccess;
		private readonly IUrlResolver _urlResolver;
		private readonly IResourceRepository _resourceRepository;
		private readonly LegacyBranding _legacyBranding;
		private readonly ILicensedFeaturesProvider _licensedFeaturesProvider;
		private readonly IOrganizationSource _organizationSource;
		private readonly IOrganizations _organizations;

		public BrandingProvider(
			DefaultBranding defaultBranding,
			IResourcePathEncoder resourcePathEncoder,
			IThemingCache themingCache,
			IInsecureResourceService insecureResourceService,
			IPolicyAccess policyAccess,
			IUrlResolver urlResolver,
			IResourceRepository resourceRepository,
			LegacyBranding legacyBranding,
			ILicensedFeaturesProvider licensedFeaturesProvider,
			IOrganizationSource organizationSource,
			IOrganizations organizations)
		{
			_defaultBranding = defaultBranding;
			_resourcePathEncoder = resourcePathEncoder;
			_themingCache = themingCache;
			_insecureResourceService = insecureResourceService;
			_policyAccess = policyAccess;
			_urlResolver = urlResolver;
			_resourceRepository = resourceRepository;
			_legacyBranding = legacyBranding;
			_licensedFeaturesProvider = licensedFeaturesProvider;
			_organizationSource = organizationSource;
			_organizations = organizations;
		}

		public IBranding ForRequest()
		{
			// When neither source yields an organization, the request gets the default branding
			// rather than an error.
			var organization = _organizationSource.Organization ?? SingularOrganization;
			return organization == null
				? (IBranding)_defaultBranding
				: For(organization);
		}

		public IBranding For(IOrganization organization)
		{
			// These local functions capture the organization passed to For, so each call builds
			// its own repository, folder provider and loader chain for that organization.
			IBrandingResourceRepository BrandingRepository()
			{
				return new BrandingResourceRepository(
					_insecureResourceService,
					new BrandingFolderProvider(organization, _policyAccess, ResourceLoader(), _insecureResourceService, _resourceRepository),
					_resourceRepository);
			}

			IStringParsingResourceLoader ResourceLoader()
			{
				return new StringParsingResourceLoader(
					new ContextualResourcePathLoader(_insecureResourceService), _resourcePathEncoder, new GuidResourceLoader(_insecureResourceService));
			}

			// Customization counts only when the portal switch and the licensed feature are both
			// on.
			bool isThemingSettingEnabled = PortalSwitch.AppearanceCustomization.Enabled && _licensedFeaturesProvider.IsLicensed("GlobalPermissionAction.Customization");
			// Legacy branding alone is enough to use stored resources. For example, legacy off,
			// switch on and feature unlicensed gives !(false || false), which is true, so the
			// default branding is returned even for an existing organization.
			return !(_legacyBranding.Value || isThemingSettingEnabled) || !organization.Exists()
				? (IBranding)_defaultBranding
				: new CachedBranding(new ResourceBranding(_defaultBranding, _insecureResourceService, BrandingRepository(), _urlResolver), organization.Id, _themingCache);
		}

		private Organization SingularOrganization => _organizations.AllOrganizations.SingleOrDefaultIfMore();
	}
}
