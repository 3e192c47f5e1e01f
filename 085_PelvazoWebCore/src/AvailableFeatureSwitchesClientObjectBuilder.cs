using GarmeFen.Core.FeatureSwitching;
using Pelvazo.Caching;
using Pelvazo.Web.Core.Scripts;

namespace Pelvazo.Web.Core
{
    /// <summary>
    /// Builds the "AvailableFeatureSwitches" client object: each feature switch's key with whether
    /// it is on, so page scripts follow the same switches as the server (as
    /// FeatureSwitchesStyleSheetBuilder does for style sheets). Built again on every call, since
    /// switches can be overridden while the portal runs.
    /// </summary>
    public class AvailableFeatureSwitchesClientObjectBuilder : IClientObjectBuilder
    {
        private readonly IAvailableFeatureSwitches _featureSwitches;

        public AvailableFeatureSwitchesClientObjectBuilder(IAvailableFeatureSwitches featureSwitches)
        {
            _featureSwitches = featureSwitches;
        }

        public string Id => "AvailableFeatureSwitches";
        public PelvazoCacheDependency CacheDependency => null;
        public CacheExpireType CacheExpireType => CacheExpireType.Sliding;
        public string CacheKey => string.Empty;
        public bool OverridesExisting => true;

        public object Build() => _featureSwitches.AvailableSwitchesMap;
    }
}
