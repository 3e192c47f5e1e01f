using System;
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Jobs;

namespace ObmeDor.ModelUpdating.Jobs
{
    /// <summary>
    /// Defines parallel job execution for updating pipeline data source keys.
    /// </summary>
    public class ParallelUpdatePipelineDataSourceKeysJobDefinition : IParallelJobDefinition
    {
        private IUpdatePipelineDataSourceKeysJob _updatePipelineDataSourceKeysJob;
        private RefreshStepSchemasJob _refreshStepSchemasJob;

        /// <summary>
        /// Initializes a new instance of the <see cref="ParallelUpdatePipelineDataSourceKeysJobDefinition"/> class.
        /// </summary>
        /// <param name="updatePipelineDataSourceKeysJob">Job to update pipeline data source keys.</param>
        /// <param name="refreshStepSchemasJob">Job to refresh pipeline step schemas.</param>
        public ParallelUpdatePipelineDataSourceKeysJobDefinition(
            IUpdatePipelineDataSourceKeysJob updatePipelineDataSourceKeysJob,
            RefreshStepSchemasJob refreshStepSchemasJob)
        {
            // Key updates depend on refreshed step schemas, so this job waits for the step schema
            // refresh of the same definition.
            _updatePipelineDataSourceKeysJob = updatePipelineDataSourceKeysJob;
            _refreshStepSchemasJob = refreshStepSchemasJob;
        }

        /// <inheritdoc/>
        public IJob Job => _updatePipelineDataSourceKeysJob;

        /// <inheritdoc/>
        public IEnumerable<IJob> Dependencies => new[]
        {
            _refreshStepSchemasJob
        };

        /// <inheritdoc/>
        public IEnumerable<IJobConstraint> Constraints => Array.Empty<IJobConstraint>();

        /// <inheritdoc/>
        public JobErrorBehavior ParallelErrorBehavior => JobErrorBehavior.Fail;
    }
}
