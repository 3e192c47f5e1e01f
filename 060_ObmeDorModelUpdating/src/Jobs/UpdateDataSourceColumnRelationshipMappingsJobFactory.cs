/*
 * Creates UpdateAllDataSourceColumnRelationshipMappingsJob instances for a given refresh job.
 * Every job this factory creates receives the same updater and model instances, supplied once at
 * construction.
 */
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;

namespace ObmeDor.ModelUpdating.Jobs
{
    /// <summary>
    /// Creates <see cref="UpdateDataSourceColumnRelationshipMappingsJob"/>.
    /// </summary>
    public class UpdateDataSourceColumnRelationshipMappingsJobFactory : IUpdateDataSourceColumnRelationshipMappingsJobFactory
    {
        /// <summary>
        /// Shared by every job this factory creates.
        /// </summary>
        private IDataSupplierMappingsUpdater _dataSupplierMappingsUpdater;
        private IReadOnlyModel _model;

        /// <summary>
        /// Instantiates a new instance of <see cref="UpdateDataSourceColumnRelationshipMappingsJobFactory"/>.
        /// </summary>
        /// <param name="dataSupplierMappingsUpdater">Updates data supplier mappings.</param>
        /// <param name="model">Provides access to the model.</param>
        public UpdateDataSourceColumnRelationshipMappingsJobFactory(IDataSupplierMappingsUpdater dataSupplierMappingsUpdater, IReadOnlyModel model)
        {
            _dataSupplierMappingsUpdater = dataSupplierMappingsUpdater;
            _model = model;
        }

        /// <inheritdoc/>
        public UpdateAllDataSourceColumnRelationshipMappingsJob CreateJob(DependencyCycleCheckingRefreshPipelinesAndUpdateDataSourceColumnsJob refreshPipelinesAndUpdateDataSourceColumnsJob)
        {
            // The constructor takes the model first and the updater last, which differs from this
            // factory's own parameter order.
            return new UpdateAllDataSourceColumnRelationshipMappingsJob(_model, refreshPipelinesAndUpdateDataSourceColumnsJob, _dataSupplierMappingsUpdater);
        }
    }
}
