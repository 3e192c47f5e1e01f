/*
 * Finds relationship cycles that run through a pipeline, reporting each cycle as a read-only list
 * of pipelines.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.Core.DomainModel.Validation.Relationship.TabularRelationships
{
    public interface IRelationshipCycleDetector
    {
        IEnumerable<IReadOnlyList<IPipeline>> DetectRelationshipCycles(IPipeline pipeline);
    }
}
