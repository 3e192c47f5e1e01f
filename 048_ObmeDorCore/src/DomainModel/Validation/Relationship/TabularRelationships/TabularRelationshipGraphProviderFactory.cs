/*
 * Creates a graph provider over the given pipelines and returns it wrapped in
 * CachedTabularRelationshipGraphProvider, so callers receive the caching wrapper rather than the
 * inner provider.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.Core.DomainModel.Validation.Relationship.TabularRelationships
{
    public class TabularRelationshipGraphProviderFactory
    {
        public ITabularRelationshipGraphProvider CreateTabularRelationshipGraphProvider(
            IReadOnlyList<IPipeline> pipelines)
        {
            var tabularRelationshipGraphProvider = new TabularRelationshipGraphProvider(pipelines);
            
            return new CachedTabularRelationshipGraphProvider(tabularRelationshipGraphProvider);
        }
    }
}
