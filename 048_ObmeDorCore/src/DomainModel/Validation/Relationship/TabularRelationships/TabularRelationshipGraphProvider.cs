/*
 * Defines the relationship graph shape, which holds all paths plus the ids of ambiguous
 * relationships, and two providers. One provider builds the graph from a list of pipelines and
 * returns null when generation hits a cyclic dependency. The other is a caching wrapper that keeps
 * the first non-null graph.
 */
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.Core.DomainModel.Validation.Relationship.TabularRelationships
{
  
    public record TabularRelationshipGraph(
    List<Path> AllPaths,
    HashSet<RelationshipId> AmbiguousRelationships);

   public struct Path
    {
        public List<string> Stops;
        public List<string> PipelineNames;
        public List<RelationshipId> Relationships;

        /// <summary>
        /// Start and End throw on an empty Stops list, and all three members throw on a default
        /// Path whose lists are null.
        /// </summary>
        public string Start => Stops.First();
        public string End => Stops.Last();
        public int Length => Stops.Count;
    }


    public interface ITabularRelationshipGraphProvider
    {
        TabularRelationshipGraph GetTabularRelationshipGraph();
    }

    public class CachedTabularRelationshipGraphProvider : ITabularRelationshipGraphProvider
    {
        private readonly TabularRelationshipGraphProvider _tabularRelationshipGraphProvider;
        private TabularRelationshipGraph _tabularRelationshipGraph;

        public CachedTabularRelationshipGraphProvider(TabularRelationshipGraphProvider tabularRelationshipGraphProvider)
        {
            _tabularRelationshipGraphProvider = tabularRelationshipGraphProvider;
        }

        /// <summary>
        /// Because ??= only stores non-null results, a null graph from a cycle is not cached, and
        /// generation runs again on each call.
        /// </summary>
        public TabularRelationshipGraph GetTabularRelationshipGraph() =>
            _tabularRelationshipGraph ??= _tabularRelationshipGraphProvider.GetTabularRelationshipGraph();
    }

    public class TabularRelationshipGraphProvider : ITabularRelationshipGraphProvider
    {
        private readonly IReadOnlyList<IPipeline> _pipelines;

        public TabularRelationshipGraphProvider(IReadOnlyList<IPipeline> pipelines)
        {
            _pipelines = pipelines;
        }

        public TabularRelationshipGraph GetTabularRelationshipGraph()
        {
            try
            {
                return TabularRelationshipGraphGenerator.GetTabularRelationshipGraph(_pipelines);
            }
            catch (CyclicDependencyException)
            {
                // reporting model cycles are validated elsewhere
                return null;
            }
        }
    }
}
