/*
 * Refreshes the target pipelines, then updates data source column relationship mappings, as one
 * job that builds its two children only when bootstrapped. CreateChildren asks one factory for a
 * cycle-checking refresh job over the configured target pipelines, then asks a second factory for
 * a mapping job wrapped around that refresh job. BootstrappedChildren yields the refresh job
 * before the mapping job. ModifiedPipelines merges both children's results. Both children are null
 * until CreateChildren runs, so BootstrappedChildren and ModifiedPipelines must not be read before
 * then. ErrorBehavior is Fail.
 */
using System.Collections.Generic;
using System.Linq;
using Serilog;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.DomainModel.Processing.Jobs;

namespace ObmeDor.ModelUpdating.Jobs
{
    /// <summary>
    /// A job that refreshes data source columns with updated data.
    /// </summary>
    public class RefreshAndUpdateDataSourceColumnsJob : BootstrappingJob,
        IRefreshAndUpdateDataSourceColumnsJob, IModifiedPipelinesProvider
    {
        /// <summary>
        /// Held only to be passed unchanged to the refresh job factory when the children are
        /// created.
        /// </summary>
        private IRefreshAndUpdateDataSourceColumnsConfiguration _targetPipelinesProvider;
        private IRefreshPipelinesAndUpdateDataSourceColumnsJobFactory _refreshPipelinesAndUpdateDataSourceColumnsJobFactory;
        private IUpdateDataSourceColumnRelationshipMappingsJobFactory _updateDataSourceColumnRelationshipMappingsJobFactory;

        /// <summary>
        /// Instantiates a new instance of <see cref="RefreshAndUpdateDataSourceColumnsJob"/>.
        /// </summary>
        /// <param name="targetPipelinesProvider">Provides a list of target pipelines.</param>
        /// <param name="refreshPipelinesAndUpdateDataSourceColumnsJobFactory">Factory to create <see cref="DependencyCycleCheckingRefreshPipelinesAndUpdateDataSourceColumnsJob"/>.</param>
        /// <param name="updateDataSourceColumnRelationshipMappingsJobFactory">Factory to create <see cref="UpdateAllDataSourceColumnRelationshipMappingsJob"/>.</param>
        public RefreshAndUpdateDataSourceColumnsJob(
            IRefreshAndUpdateDataSourceColumnsConfiguration targetPipelinesProvider,
            IRefreshPipelinesAndUpdateDataSourceColumnsJobFactory refreshPipelinesAndUpdateDataSourceColumnsJobFactory,
            IUpdateDataSourceColumnRelationshipMappingsJobFactory updateDataSourceColumnRelationshipMappingsJobFactory)
        {
            _targetPipelinesProvider = targetPipelinesProvider;
            _refreshPipelinesAndUpdateDataSourceColumnsJobFactory = refreshPipelinesAndUpdateDataSourceColumnsJobFactory;
            _updateDataSourceColumnRelationshipMappingsJobFactory = updateDataSourceColumnRelationshipMappingsJobFactory;
        }

        /// <summary>
        /// Null until CreateChildren has run.
        /// </summary>
        private UpdateAllDataSourceColumnRelationshipMappingsJob UpdateRelationshipMappingsJob { get; set; }

        /// <inheritdoc/>
        public DependencyCycleCheckingRefreshPipelinesAndUpdateDataSourceColumnsJob DependencyCycleCheckingRefreshPipelinesAndUpdateSchemasJob { get; set; }


        /// <inheritdoc/>
        public override Core.Jobs.JobErrorBehavior ErrorBehavior => Core.Jobs.JobErrorBehavior.Fail;

        /// <inheritdoc/>
        protected override void CreateChildren(ILogger logger)
        {
            // The refresh job must be created first, because the next line needs it.
            DependencyCycleCheckingRefreshPipelinesAndUpdateSchemasJob = _refreshPipelinesAndUpdateDataSourceColumnsJobFactory.CreateJob(_targetPipelinesProvider);
            // The mapping job receives the refresh job itself, not a list of pipelines. In its own
            // CreateChildren it reads that job's ModifiedPipelines, so the list reflects whatever
            // the refresh job reports at that later moment.
            UpdateRelationshipMappingsJob = _updateDataSourceColumnRelationshipMappingsJobFactory.CreateJob(DependencyCycleCheckingRefreshPipelinesAndUpdateSchemasJob);
        }

        /// <inheritdoc/>
        protected override IEnumerable<Core.Jobs.IJob> BootstrappedChildren
        {
            get
            {
                // The refresh job comes first in this sequence, since the mapping job's children
                // are derived from what it modified.
                yield return DependencyCycleCheckingRefreshPipelinesAndUpdateSchemasJob;
                yield return UpdateRelationshipMappingsJob;
            }
        }


        /// <inheritdoc/>
        public IEnumerable<IPipeline> ModifiedPipelines =>
            DependencyCycleCheckingRefreshPipelinesAndUpdateSchemasJob.ModifiedPipelines.Concat(
                UpdateRelationshipMappingsJob.ModifiedPipelines).Distinct();
    }
}
