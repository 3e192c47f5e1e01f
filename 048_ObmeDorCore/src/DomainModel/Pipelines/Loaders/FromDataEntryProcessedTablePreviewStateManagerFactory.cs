/*
 * Creates a preview state manager for a data-entry pipeline's staging table. The warehouse schema
 * comes from the loader's staging-schema columns, and the manager is given the comparer and the
 * command executor of the supplied warehouse operation context.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders
{
    [SingleInstance]
    public class FromDataEntryProcessedTablePreviewStateManagerFactory
    {
        private IWarehouseSchemaBuilder _warehouseSchemaBuilder;
        private IStagingTablePreviewSummaryComparer _previewSummaryComparer;

        public FromDataEntryProcessedTablePreviewStateManagerFactory(
            IWarehouseSchemaBuilder warehouseSchemaBuilder,
            IStagingTablePreviewSummaryComparer previewSummaryComparer)
        {
            _warehouseSchemaBuilder = warehouseSchemaBuilder;
            _previewSummaryComparer = previewSummaryComparer;
        }

        public IStagingTablePreviewStateManager Create(
            IPipeline<IFromDataEntryLoader> pipeline,
            FromDataEntryLoaderStagingTablePreviewDefinition previewDefinition,
            IWarehouseOperationContext warehouseOperationContext)
        {
            // Schema built per call from the loader's current staging columns.
            var warehouseSchema = _warehouseSchemaBuilder.BuildForStagingPreview(pipeline.Loader.StagingSchema.Columns);

            return new StagingTablePreviewStateManager(
                _previewSummaryComparer,
                warehouseOperationContext.CommandExecutor,
                warehouseSchema);
        }
    }
}
