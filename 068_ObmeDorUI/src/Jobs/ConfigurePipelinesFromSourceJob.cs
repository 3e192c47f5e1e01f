/*
 * Aggregates per-pipeline source configuration jobs with a single relationship detection job.
 * Children are yielded with every source job in list order first, then the relationship detection
 * job last.
 */
using System.Collections.Generic;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Relational.Profiling;

namespace ObmeDor.UI.Jobs
{
    internal class ConfigurePipelinesFromSourceJob : AggregateJob, IConfigurePipelinesFromSourceJob
    {
        /// <summary>
        /// Neither argument is null-checked; an empty list leaves relationship detection as the
        /// only child.
        /// </summary>
        public ConfigurePipelinesFromSourceJob(IReadOnlyList<IConfigurePipelineFromSourceJob> importSourceLookupsJobs, IValidatingRelationshipDetectionJob<IRelationshipDetectionJob> validatingRelationshipDetectionJob)
        {
            ConfigurePipelineFromSourceJobs = importSourceLookupsJobs;
            RelationshipDetectionJob = validatingRelationshipDetectionJob;
        }
        
        protected override IEnumerable<IJob> Children
        {
            get
            {
                foreach (var importSourceLookupsJob in ConfigurePipelineFromSourceJobs)
                {
                    yield return importSourceLookupsJob;
                }

                // Yielded after every per-pipeline job, so it comes last in the child order.
                yield return RelationshipDetectionJob;
            }
        }

        public IReadOnlyList<IConfigurePipelineFromSourceJob> ConfigurePipelineFromSourceJobs { get; }

        public IValidatingRelationshipDetectionJob<IRelationshipDetectionJob> RelationshipDetectionJob { get; }

        public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Fail;
    }
}
