using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.Jobs;

namespace ObmeDor.ModelUpdating.Jobs
{
    /// <summary>
    /// A collection of jobs that is targeted toward refreshing a pipeline and update data source columns.
    /// </summary>
    public class RefreshPipelineAndUpdateDataSourceColumnJobGroup : IJobGroup
    {
        /// <summary>
        /// Instantiates a new instance of <see cref="RefreshPipelineAndUpdateDataSourceColumnJobGroup"/>.
        /// </summary>
        /// <param name="refreshInputSchemaJob">Job to refresh the pipeline input schema.</param>
        /// <param name="addDataSourceColumnJob">Job to add a new data source column.</param>
        /// <param name="refreshStepSchemasJob">Job to refresh pipeline step schemas.</param>
        /// <param name="updateDataSourceKeysJob">Job to refresh data source key properties.</param>
        public RefreshPipelineAndUpdateDataSourceColumnJobGroup(
            IValidatingRefreshPipelineInputSchemaJob refreshInputSchemaJob,
            IAddPipelineDataSourceColumnJob addDataSourceColumnJob,
            RefreshStepSchemasJob refreshStepSchemasJob,
            IUpdatePipelineDataSourceKeysJob updateDataSourceKeysJob)
        {
            RefreshInputSchemaJob = refreshInputSchemaJob;
            AddDataSourceColumnJob = addDataSourceColumnJob;
            RefreshStepSchemasJob = refreshStepSchemasJob;
            UpdateDataSourceKeysJob = updateDataSourceKeysJob;
        }

        /// <summary>
        /// Instantiates a new instance of <see cref="RefreshPipelineAndUpdateDataSourceColumnJobGroup"/> without column or key jobs.
        /// </summary>
        /// <param name="refreshInputSchemaJob">Job to refresh the pipeline input schema.</param>
        /// <param name="refreshStepSchemasJob">Job to refresh pipeline step schemas.</param>
        public RefreshPipelineAndUpdateDataSourceColumnJobGroup(
            IValidatingRefreshPipelineInputSchemaJob refreshInputSchemaJob,
            RefreshStepSchemasJob refreshStepSchemasJob)
        {
            RefreshInputSchemaJob = refreshInputSchemaJob;
            RefreshStepSchemasJob = refreshStepSchemasJob;
        }

        /// <summary>
        /// Job to refresh the pipeline input schema.
        /// </summary>
        public IValidatingRefreshPipelineInputSchemaJob RefreshInputSchemaJob { get; }

        /// <summary>
        /// Job to add a new data source column.
        /// </summary>
        public IAddPipelineDataSourceColumnJob AddDataSourceColumnJob { get; }

        /// <summary>
        /// Job to refresh pipeline step schemas.
        /// </summary>
        public RefreshStepSchemasJob RefreshStepSchemasJob { get; }

        /// <summary>
        /// The pipeline that is being updated.
        /// </summary>
        public IPipeline Pipeline => RefreshInputSchemaJob.Pipeline;

        /// <summary>
        /// Job to refresh data source key properties.
        /// </summary>
        public IUpdatePipelineDataSourceKeysJob UpdateDataSourceKeysJob { get; }

        /// <inheritdoc />
        public IReadOnlyList<IJob> Jobs => InnerJobs.ToList();

        private IEnumerable<IJob> InnerJobs
        {
            get
            {
                // The input schema is refreshed first, before any column is added or step schemas
                // are refreshed.
                yield return RefreshInputSchemaJob;

                // Null when the two-job constructor was used; skipping it keeps nulls out of Jobs.
                if (AddDataSourceColumnJob != null)
                    yield return AddDataSourceColumnJob;

                // Step schemas are refreshed after the input schema and any added column, and
                // before key updates, matching the dependency in the parallel key definition.
                yield return RefreshStepSchemasJob;

                // Null when the two-job constructor was used, leaving just the two schema
                // refreshes.
                if (UpdateDataSourceKeysJob != null)
                    yield return UpdateDataSourceKeysJob;
            }
        }
    }
}
