using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.Analytics.TabularModel;
using ObmeDor.Core.DomainModel.Dependencies;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.Core.DomainModel.Validation.Relationship.TabularRelationships;

public class RelationshipCycleDetector : IRelationshipCycleDetector
{
    /// <summary>Detects Pipeline Relationship Cycles using Tarjan's Strongly Connected Components algorithm.</summary>
    /// <param name="pipeline">The Pipeline Vertex to detect cycles from.</param>
    /// <returns>An enumerable collection of IReadOnlyList<IPipeline>.</returns>
    public IEnumerable<IReadOnlyList<IPipeline>> DetectRelationshipCycles(IPipeline pipeline)
    {
        // Only the given pipeline is a root; the detector reaches others through
        // GetRelatedPipelines. A single node is not reported as a cycle, so only components with
        // two or more pipelines come back.
        return new TarjansStronglyConnectedComponentsDetector<IPipeline>(new List<IPipeline> { pipeline }, GetRelatedPipelines)
            .DetectStronglyConnectedComponents().Where(c => c.Nodes.Count > 1).Select(c => c.Nodes);
    }

    /// <summary>
    /// Edges run from a pipeline to the primary-key pipeline of each relationship it considers;
    /// unresolved keys are dropped.
    /// </summary>
    private static IEnumerable<IPipeline> GetRelatedPipelines(IPipeline pipeline)
    {
        return pipeline.CubeRelationships.Where(r => r.ConsiderRelationship(pipeline))
            .Select(r => r.ResolvePrimaryKey()).NotNull();
    }
}
