using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.DomainModel.Processing.Jobs;

namespace ObmeDor.ModelUpdating.Jobs
{
    /// <summary>
    /// Job that determines if any target pipelines or their dependents had cycles in their dependencies
    /// and then refreshes target pipelines and updates data source columns.
    /// </summary>
    public class DependencyCycleCheckingRefreshPipelinesAndUpdateDataSourceColumnsJob : AggregateJob, IModifiedPipelinesProvider
    {
        /// <summary>
        /// Instantiates a new instance of <see cref="DependencyCycleCheckingRefreshPipelinesAndUpdateDataSourceColumnsJob"/>.
        /// </summary>
        /// <param name="dependencyCycleDetectionJob">Job to detect if any target pipelines or their dependents had cycles in their dependencies.</param>
        /// <param name="refreshPipelinesAndUpdateDataSourceColumnsJob">Job to refresh target pipelines and update their data source columns.</param>
        public DependencyCycleCheckingRefreshPipelinesAndUpdateDataSourceColumnsJob(DependencyCycleDetectionJob<PipelineWithDependents> dependencyCycleDetectionJob, RefreshPipelinesAndUpdateDataSourceColumnsJob refreshPipelinesAndUpdateDataSourceColumnsJob)
        {
            // Both child jobs are fixed at construction, so Children always yields the same two
            // instances in the same order.
            DependencyCycleDetectionJob = dependencyCycleDetectionJob;
            RefreshPipelinesAndUpdateSchemasJob = refreshPipelinesAndUpdateDataSourceColumnsJob;
        }

        /// <summary>
        /// Job to detect if any target pipelines or their dependents had cycles in their dependencies.
        /// </summary>
        public DependencyCycleDetectionJob<PipelineWithDependents> DependencyCycleDetectionJob { get; private set; }

        /// <summary>
        /// Job to refresh target pipelines and update their data source columns.
        /// </summary>
        public RefreshPipelinesAndUpdateDataSourceColumnsJob RefreshPipelinesAndUpdateSchemasJob { get; private set; }

        /// <inheritdoc/>
        public override Core.Jobs.JobErrorBehavior ErrorBehavior => Core.Jobs.JobErrorBehavior.Continue;

        /// <inheritdoc/>
        protected override IEnumerable<Core.Jobs.IJob> Children
        {
            get
            {
                // The cycle check is yielded before the refresh job, so it runs first; because
                // ErrorBehavior is Continue, a failure here does not stop the refresh from
                // running.
                yield return DependencyCycleDetectionJob;
                yield return RefreshPipelinesAndUpdateSchemasJob;
            }
        }

        /// <inheritdoc/>
        public IEnumerable<IPipeline> ModifiedPipelines => RefreshPipelinesAndUpdateSchemasJob.ModifiedPipelines;
    }
}
