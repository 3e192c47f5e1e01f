/*
 * Creates one child job for each pipeline that the given cycle-checking refresh job reports as
 * modified. Each child updates that pipeline's data source column relationship mappings against
 * all pipelines in the model. The children are built in CreateChildren, and the list is copied
 * there. A pipeline the refresh job reports only afterwards gets no child. UpdatePipelineJobs is
 * null before CreateChildren, so BootstrappedChildren and ModifiedPipelines fail if read earlier.
 * ErrorBehavior is Fail.
 */
using System.Collections.Generic;
using System.Linq;
using Serilog;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Jobs;

namespace ObmeDor.ModelUpdating.Jobs
{
    /// <summary>
    /// A job that updates data source column relationship mappings.
    /// </summary>
    public class UpdateAllDataSourceColumnRelationshipMappingsJob : BootstrappingJob, IModifiedPipelinesProvider
    {
        private IReadOnlyModel _model;
        /// <summary>
        /// Only its ModifiedPipelines is read, once, when the children are created.
        /// </summary>
        private DependencyCycleCheckingRefreshPipelinesAndUpdateDataSourceColumnsJob _refreshPipelinesAndUpdateDataSourceColumnsJob;
        private IDataSupplierMappingsUpdater _dataSupplierMappingsUpdater;

        /// <summary>
        /// Instantiates a new instance of <see cref="UpdateAllDataSourceColumnRelationshipMappingsJob"/>.
        /// </summary>
        /// <param name="model">Provides access to the model.</param>
        /// <param name="refreshPipelinesAndUpdateDataSourceColumnsJob">Job to refresh pipelines and update their data source column.</param>
        /// <param name="dataSupplierMappingsUpdater">Updates data supplier mappings.</param>
        public UpdateAllDataSourceColumnRelationshipMappingsJob(IReadOnlyModel model, DependencyCycleCheckingRefreshPipelinesAndUpdateDataSourceColumnsJob refreshPipelinesAndUpdateDataSourceColumnsJob, IDataSupplierMappingsUpdater dataSupplierMappingsUpdater)
        {
            _model = model;
            _refreshPipelinesAndUpdateDataSourceColumnsJob = refreshPipelinesAndUpdateDataSourceColumnsJob;
            _dataSupplierMappingsUpdater = dataSupplierMappingsUpdater;
        }

        /// <summary>
        /// Set once by CreateChildren, and the source for both BootstrappedChildren and
        /// ModifiedPipelines.
        /// </summary>
        private IReadOnlyList<UpdateDataSourceColumnRelationshipMappingsJob> UpdatePipelineJobs
        {
            get;
            set;
        }

        /// <inheritdoc/>
        public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Fail;

        /// <inheritdoc/>
        protected override void CreateChildren(ILogger logger)
        {
            // ToList fixes the set at this moment. For example, if the refresh job reports
            // pipelines A and B, two child jobs are created, and ModifiedPipelines later returns A
            // and B. If it reports none, the list is empty and no child runs.
            UpdatePipelineJobs = _refreshPipelinesAndUpdateDataSourceColumnsJob.ModifiedPipelines.Select(p =>
                new UpdateDataSourceColumnRelationshipMappingsJob(p, _dataSupplierMappingsUpdater, _model))
                .ToList();
        }

        /// <inheritdoc/>
        protected override IEnumerable<IJob> BootstrappedChildren => UpdatePipelineJobs;

        /// <inheritdoc/>
        public IEnumerable<IPipeline> ModifiedPipelines => UpdatePipelineJobs.Select(j => j.Pipeline);
    }
}
