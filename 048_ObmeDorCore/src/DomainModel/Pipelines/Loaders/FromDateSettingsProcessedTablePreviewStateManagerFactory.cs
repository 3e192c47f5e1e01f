/*
 * Creates the state manager for a date settings pipeline's staging preview. It derives a warehouse
 * table schema from the loader's staging columns. It then passes that schema, the summary comparer
 * and the warehouse command executor to a new StagingTablePreviewStateManager.
 */
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders
{
    public class FromDateSettingsProcessedTablePreviewStateManagerFactory
    {
        private readonly IWarehouseOperationContext _warehouseOperationContext;
        private readonly IWarehouseSchemaBuilder _warehouseSchemaBuilder;
        private readonly IStagingTablePreviewSummaryComparer _previewSummaryComparer;

        public FromDateSettingsProcessedTablePreviewStateManagerFactory(
            IWarehouseOperationContext warehouseOperationContext, 
            IWarehouseSchemaBuilder warehouseSchemaBuilder,
            IStagingTablePreviewSummaryComparer previewSummaryComparer)
        {
            _warehouseOperationContext = warehouseOperationContext;
            _warehouseSchemaBuilder = warehouseSchemaBuilder;
            _previewSummaryComparer = previewSummaryComparer;
        }

        public IStagingTablePreviewStateManager Create(IPipeline<IFromDateSettingsLoader> pipeline, FromDateSettingsLoaderStagingTablePreviewDefinition previewDefinition)
        {
            // The schema is built fresh on each call from the current staging columns, so a
            // manager created before a column change keeps the old table shape.
            WarehouseTableSchema processedTableSchema = 
                _warehouseSchemaBuilder.BuildForStagingPreview(
                    pipeline.Loader.StagingSchema.Columns);

            // The command executor is read from the operation context when each manager is
            // created, not when the factory is constructed.
            return new StagingTablePreviewStateManager(_previewSummaryComparer, _warehouseOperationContext.CommandExecutor, processedTableSchema);
        }
    }
}
