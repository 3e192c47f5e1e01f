using System;
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Jobs;

namespace ObmeDor.ModelUpdating.Jobs
{
    /// <summary>
    /// Defines parallel job execution for adding a data source column to a pipeline.
    /// </summary>
    public class ParallelAddPipelineDataSourceColumnJobDefinition : IParallelJobDefinition
    {
        private IAddPipelineDataSourceColumnJob _addDataSourceColumnJob;
        private IValidatingRefreshPipelineInputSchemaJob _refreshInputSchemaJob;

        /// <summary>
        /// Initializes a new instance of the <see cref="ParallelAddPipelineDataSourceColumnJobDefinition"/> class.
        /// </summary>
        /// <param name="addPipelineDataSourceColumnJob">Job to add a data source column to a pipeline.</param>
        /// <param name="refreshInputSchemaJob">Job to refresh the pipeline input schema.</param>
        public ParallelAddPipelineDataSourceColumnJobDefinition(
            IAddPipelineDataSourceColumnJob addPipelineDataSourceColumnJob,
            IValidatingRefreshPipelineInputSchemaJob refreshInputSchemaJob)
        {
            // The add-column job is the one scheduled in parallel; the input schema refresh is
            // only listed as its prerequisite.
            _addDataSourceColumnJob = addPipelineDataSourceColumnJob;
            _refreshInputSchemaJob = refreshInputSchemaJob;
        }

        /// <inheritdoc/>
        public IJob Job => _addDataSourceColumnJob;

        /// <inheritdoc/>
        public IEnumerable<IJob> Dependencies => new[]
        {
            _refreshInputSchemaJob
        };

        /// <inheritdoc/>
        public IEnumerable<IJobConstraint> Constraints => Array.Empty<IJobConstraint>();

        /// <inheritdoc/>
        public JobErrorBehavior ParallelErrorBehavior => JobErrorBehavior.Continue;
    }
}
