/*
 * Chooses where a preview is read from. The processed staging table is used when it may serve the
 * preview and has a recorded modification time; otherwise a preview table is prepared from source
 * data. Both paths run under the caller's lock, so concurrent requests that share it do not
 * prepare the same table at once. The staging path only counts rows, while the source path
 * delegates to the preview table preparer, which reports the row count and whether it wrote the
 * table.
 */
using Autofac.AttributeExtensions;
using Serilog;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Preview;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Initial;

[SingleInstance(As = [typeof(IPreviewPreparer)])]
internal class PreviewPreparer : IPreviewPreparer
{
    private readonly IStagingTablePreview stagingTable;
    private readonly IPreviewTablePreparer previewPreparer;
    private readonly ILogger logger;

    public PreviewPreparer(IStagingTablePreview stagingTable, IPreviewTablePreparer previewPreparer, ILogger logger)
    {
        this.stagingTable = stagingTable;
        this.previewPreparer = previewPreparer;
        this.logger = logger;
    }
    public (ITableId PreviewTableId, long? RowCount, bool TablePopulated) PreparePreview(IStagingTablePreviewDefinition previewDefinition, IPreviewContext previewContext, IWarehouseOperationContext warehouseOperationContext, PreparePreviewOptions options, CancellationToken cancellationToken)
    {
        lock (options.PreviewTableLock)
        {
            // The staging result is nullable, so ?? falls back to the source path only when
            // staging cannot be used.
            return PreviewFromStaging(previewDefinition, warehouseOperationContext, options, cancellationToken) ?? PreviewFromSource(previewDefinition, previewContext, warehouseOperationContext, options, cancellationToken);
        }
    }

    private (ITableId PreviewTableId, long? RowCount, bool TablePopulated)? PreviewFromStaging(
        IStagingTablePreviewDefinition previewDefinition,
        IWarehouseOperationContext warehouseOperationContext,
        PreparePreviewOptions options,
        CancellationToken cancellationToken)
    {
        // Both checks must pass: the staging table must be usable for this definition and must
        // have been written at least once.
        if (
            stagingTable.CanBeUsedForPreview(previewDefinition, options.TableRepository.StagingTableRepository, options.ProcessTablePreviewStateManager, cancellationToken)
            && StagingTableViewPopulated(options.LastMigrationTimes, cancellationToken))
        {
            logger.LogPreviewSource(PreviewLocation.Staging, PreviewSource.Processed);
            var rowCount = warehouseOperationContext.CommandExecutor.GetTableRowCount(previewDefinition.StagingTableId, cancellationToken);
            // TablePopulated is false because reading from staging writes no table.
            return (previewDefinition.StagingTableId, rowCount, false);
        }
        return null;
    }

    /// <summary>
    /// Any() is true only when a last-modified time is present.
    /// </summary>
    private static bool StagingTableViewPopulated(ILastMigrationTimes lastMigrationTimes, CancellationToken cancellationToken) => lastMigrationTimes.RetrieveStagingTableLastModifiedTime(cancellationToken).Any();

    private (ITableId PreviewTableId, long? RowCount, bool TablePopulated) PreviewFromSource(
        IStagingTablePreviewDefinition previewDefinition,
        IPreviewContext previewContext,
        IWarehouseOperationContext warehouseOperationContext,
        PreparePreviewOptions options,
        CancellationToken cancellationToken)
    {

        // The source is logged before preparation starts, so the log line appears even if
        // preparation fails.
        logger.LogPreviewSource(PreviewLocation.Staging, PreviewSource.Preview);
        var (rowCount, tablePopulated) = previewPreparer.PreparePreview(previewDefinition, previewContext, warehouseOperationContext, options.TableRepository, options.MaterializerOperations, options.LastMigrationTimes, options.PreviewSettings, logger, cancellationToken);
        // The id returned is the source preview table, not the staging table.
        return (previewDefinition.SourcePreviewTableId, rowCount, tablePopulated);
    }
}
