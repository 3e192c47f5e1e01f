/*
 * Flattens every registered feature into one list in which each feature's dependencies, taken
 * recursively, come before it, then removes repeats by name.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;

namespace Setup.WindowsFeatures
{
    public class RequiredFeaturesProvider : IRequiredFeaturesProvider
    {
        private readonly IEnumerable<IFeature> _features;

        public RequiredFeaturesProvider(IEnumerable<IFeature> features)
        {
            _features = features;
        }

        public IEnumerable<IFeature> Get()
        {
            var features = _features.SelectMany(GetDependencies);

            return features.DistinctBy(f => f.Name).ToList();
        }

        private IEnumerable<IFeature> GetDependencies(IFeature feature)
        {
            // Depth-first: IisFeature gives IIS-WebServerRole and then IIS-WebServer. A shared
            // dependency is a new instance each time it is reached, so only its name can identify
            // it.
            return feature.Dependencies.SelectMany(GetDependencies).Append(feature);
        }
    }
}
