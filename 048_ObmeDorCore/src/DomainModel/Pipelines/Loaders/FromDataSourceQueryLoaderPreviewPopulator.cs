using System.Threading;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Initial;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

/// <summary>
/// Builds the preview of a query loader's staging table and registers it on the preview context (written from
/// LoaderPreviewPopulator's call and its data-entry, date-settings and table siblings; no file was in the tree). The
/// preparer uses the processed staging table when it is current, else fills the preview table from the query, limited
/// by the data source's preview settings. As for the siblings, the preview counts as a sample when the table was
/// reused, its row count is unknown, or it reached the row limit of the preview size. The preparer always tries the
/// processed table first, so useProcessedDataIfAvailable changes nothing here.
/// </summary>
public class FromDataSourceQueryLoaderPreviewPopulator
{
    private readonly IPreviewPreparer _previewPreparer;
    private readonly IDataSourceQueryPreviewOperations _previewOperations;
    private readonly IFromDataSourceQueryLoaderStreamTransformFactory _streamTransformFactory;
    private readonly IFromDataSourceLoaderInitialStreamTransform _initialStreamTransform;
    private readonly IFromDataSourceQuerySettingSummaryProvider _settingSummaryProvider;
    private readonly IWarehouseSchemaBuilder _warehouseSchemaBuilder;
    private readonly IStagingTablePreviewSummaryComparer _previewSummaryComparer;
    private readonly TableRepositoryFactory _tableRepositoryFactory;

    public FromDataSourceQueryLoaderPreviewPopulator(IPreviewPreparer previewPreparer,
        IDataSourceQueryPreviewOperations previewOperations,
        IFromDataSourceQueryLoaderStreamTransformFactory streamTransformFactory,
        IFromDataSourceLoaderInitialStreamTransform initialStreamTransform,
        IFromDataSourceQuerySettingSummaryProvider settingSummaryProvider,
        IWarehouseSchemaBuilder warehouseSchemaBuilder,
        IStagingTablePreviewSummaryComparer previewSummaryComparer,
        TableRepositoryFactory tableRepositoryFactory)
    {
        _previewPreparer = previewPreparer;
        _previewOperations = previewOperations;
        _streamTransformFactory = streamTransformFactory;
        _initialStreamTransform = initialStreamTransform;
        _settingSummaryProvider = settingSummaryProvider;
        _warehouseSchemaBuilder = warehouseSchemaBuilder;
        _previewSummaryComparer = previewSummaryComparer;
        _tableRepositoryFactory = tableRepositoryFactory;
    }

    public void Populate(IPipeline<IFromDataSourceQueryLoader> pipeline, bool useProcessedDataIfAvailable,
        IPreviewContext previewContext, IWarehouseOperationContext warehouseOperationContext, CancellationToken cancellationToken)
    {
        var commandExecutor = warehouseOperationContext.CommandExecutor;
        var tableRepository = _tableRepositoryFactory.Create(pipeline, commandExecutor);
        var definition = new FromDataSourceQueryLoaderSourceTablePreviewDefinition(pipeline, previewContext,
            _streamTransformFactory, _initialStreamTransform, _settingSummaryProvider);
        var previewTableManager = new StagingTablePreviewStateManager(_previewSummaryComparer, commandExecutor,
            _warehouseSchemaBuilder.BuildForStagingPreview(pipeline.Loader.StagingSchema.Columns));
        var previewSettings = pipeline.Loader.DataSource.Resolve().PreviewSettings;
        var options = new PreparePreviewOptions(tableRepository, previewTableManager, new LastMigrationTimes(tableRepository),
            _previewOperations.Create(pipeline, definition, previewContext, commandExecutor), previewSettings,
            pipeline.Loader.PreviewTableLock);

        var result = _previewPreparer.PreparePreview(definition, previewContext, warehouseOperationContext, options, cancellationToken);
        if (result.TablePopulated || result.RowCount is not { } rowCount ||
            rowCount >= previewSettings.NumberOfRowsToUseFor(previewContext.PreviewSize))
        {
            previewContext.MarkAsSample();
        }
        previewContext.AddView(result.PreviewTableId);
    }
}
