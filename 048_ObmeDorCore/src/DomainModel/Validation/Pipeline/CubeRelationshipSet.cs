/*
 * Maps each cube relationship's default-culture name to the primary-key pipelines it resolves to.
 * Relationships whose key does not resolve, or whose key pipeline is not dimension-enabled, are
 * dropped. The lookup is built lazily on the first query.
 */
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.Core.DomainModel.Validation.Pipeline
{
    public class CubeRelationshipSet
    {
        readonly System.Lazy<ILookup<string, IPipeline>> _primaryKeysByName;

        public CubeRelationshipSet(IEnumerable<ICubeRelationship> cubeRelationships)
        {
            _primaryKeysByName = new System.Lazy<ILookup<string, IPipeline>>(() => BuildRelationshipPrimaryKeysByName(cubeRelationships));
        }

        public IEnumerable<IPipeline> GetDimensionPrimaryKeysForRelationship(string name)
        {
            // An ILookup returns an empty sequence for an unknown name. Relationships that share a
            // name are grouped under that name.
            return _primaryKeysByName.Value[name];
        }

        static ILookup<string, IPipeline> BuildRelationshipPrimaryKeysByName(IEnumerable<ICubeRelationship> cubeRelationships)
        {
            return cubeRelationships
                .Select(r => (r, r.ResolvePrimaryKey()))
                .Where(r => r.Item2 != null)
                .Select(r => (r.Item1, r.Item2))
                .Where(r => r.Item2.Analytics.DimensionEnabled)
                .ToLookup(r => r.Item1.Name.DefaultCultureValue, r => r.Item2);
        }
    }
}
