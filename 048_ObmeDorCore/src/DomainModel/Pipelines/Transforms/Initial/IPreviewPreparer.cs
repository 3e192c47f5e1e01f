/*
 * Declares the preview-preparation contract, which returns the preview table id, an optional row
 * count and whether a table was written. Alongside it is a record bundling the repositories, state
 * manager, migration times, settings and lock that preparation needs.
 */
using Serilog;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Preview;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Initial;

public interface IPreviewPreparer
{
    (ITableId PreviewTableId, long? RowCount, bool TablePopulated) PreparePreview(
        IStagingTablePreviewDefinition previewDefinition,
        IPreviewContext previewContext,
        IWarehouseOperationContext warehouseOperationContext,
        PreparePreviewOptions options,
        CancellationToken cancellationToken);
}

/// <summary>
/// PreviewTableLock is used as a monitor, so callers must pass the same object to serialize
/// preparation of one preview table.
/// </summary>
public record PreparePreviewOptions(
    ITableRepository TableRepository,
    IStagingTablePreviewStateManager ProcessTablePreviewStateManager,
    ILastMigrationTimes LastMigrationTimes,
    IPreviewMaterializerOperations MaterializerOperations,
    PreviewSettings PreviewSettings,
    object PreviewTableLock);
