/*
 * Contract for configuring several pipelines from source. It holds one sub-job per pipeline plus a
 * single relationship detection job for the whole batch.
 */
using System.Collections.Generic;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.Relational.Profiling;

namespace ObmeDor.UI.Jobs
{
    public interface IConfigurePipelinesFromSourceJob : IJob
    {
        IReadOnlyList<IConfigurePipelineFromSourceJob> ConfigurePipelineFromSourceJobs { get; }
        
        IValidatingRelationshipDetectionJob<IRelationshipDetectionJob> RelationshipDetectionJob { get; }
    }
}
