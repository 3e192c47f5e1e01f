/*
 * Builds ResourceOptionProvider objects for individual resources. The constructor receives nine
 * services once, and each Create call combines them with the resource reference, view mode and
 * option state supplied by the caller. Every provider made by one factory therefore shares the
 * same service instances, and only those three per-resource arguments differ between them.
 */
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using GarmeFen.Licensing;
using GarmeFen.Portal.Controls.UserControls.ResourceControls;
using GarmeFen.Portal.Helpers.Compatibility;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal.Controls.UserControls
{
    /// <summary>
    /// Makes the ResourceOptionProvider of one open resource (InteractiveResourceControlContainer's
    /// option provider asks for it, resolved in the resource's state pocket scope), handing it the
    /// services it was constructed with.
    /// </summary>
    public class ResourceOptionProviderFactory
    {
        /// <summary>
        /// These services are stored only to be passed on; the factory never calls them itself. How
        /// they may be shared or used across threads is whatever the providers require.
        /// </summary>
        private readonly IResourceUrlResolver _resourceUrlResolver;
        private readonly IFavoritesRepository _favoritesRepository;
        private readonly IColorPaletteFactory _colorPaletteFactory;
        private readonly IConsumerViewCompatibility _consumerViewCompatibility;
        private readonly IPersistenceManager _persistenceManager;
        private readonly ILicensedFeaturesProvider _licensedFeaturesProvider;
        private readonly IAbsoluteUrlResolver _absoluteUrlResolver;
        private readonly IUserResourceService _resourceService;
        private readonly IOrganizationScopedProfile _profile;

        /// <summary>
        /// The constructor checks none of its arguments, so a null service is only noticed once a
        /// provider uses it.
        /// </summary>
        public ResourceOptionProviderFactory(IResourceUrlResolver resourceUrlResolver, IFavoritesRepository favoritesRepository, IColorPaletteFactory colorPaletteFactory,
            IConsumerViewCompatibility consumerViewCompatibility, IPersistenceManager persistenceManager, ILicensedFeaturesProvider licensedFeaturesProvider,
            IAbsoluteUrlResolver absoluteUrlResolver, IUserResourceService resourceService, IOrganizationScopedProfile profile)
        {
            _resourceUrlResolver = resourceUrlResolver;
            _favoritesRepository = favoritesRepository;
            _colorPaletteFactory = colorPaletteFactory;
            _consumerViewCompatibility = consumerViewCompatibility;
            _persistenceManager = persistenceManager;
            _licensedFeaturesProvider = licensedFeaturesProvider;
            _absoluteUrlResolver = absoluteUrlResolver;
            _resourceService = resourceService;
            _profile = profile;
        }

        /// <summary>
        /// No argument is validated here: a null resource or option state reaches the provider
        /// unchanged. The order of arguments mirrors the provider's constructor. Adding a service
        /// there means adding a field, a constructor parameter and a position in this call.
        /// </summary>
        public ResourceOptionProvider Create(IResourceReference resource, ResourceControlType viewMode, ResourceOptionState optionState)
        {
            return new ResourceOptionProvider(resource, viewMode, optionState, _resourceUrlResolver, _favoritesRepository, _colorPaletteFactory,
                _consumerViewCompatibility, _persistenceManager, _licensedFeaturesProvider, _absoluteUrlResolver, _resourceService, _profile);
        }
    }
}
