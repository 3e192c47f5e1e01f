/*
 * Fills the source preview table with data fetched at the warehouse's current time and records the
 * outcome in the preview state. On success it updates the staging migration time and marks the
 * preview fresh. On any exception it marks the preview stale and rethrows.
 */
using Autofac.AttributeExtensions;
using Serilog;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Preview;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Initial;

[SingleInstance]
public class PreviewMaterializationStrategy
{
    private readonly ITablePopulator _tablePopulator;
    private readonly IPreviewTablePreviewStateManagerFactory _previewStateManagerFactory;

    public PreviewMaterializationStrategy(
        ITablePopulator tablePopulator,
        IPreviewTablePreviewStateManagerFactory previewStateManagerFactory)
    {
        _tablePopulator = tablePopulator;
        _previewStateManagerFactory = previewStateManagerFactory;
    }

    /// <summary>
    /// Returns the populated row count, or null when the operations yield no data.
    /// </summary>
    public long? Materialize(
        IPreviewMaterializerOperations operations,
        IStagingTablePreviewDefinition previewDefinition,
        IPreviewContext previewContext,
        PreviewSettings previewSettings,
        IWarehouseCommandExecutor executor,
        ILogger logger,
        CancellationToken cancellationToken)
    {
        // Created before the try so the catch block can mark the preview stale.
        var previewStateManager = _previewStateManagerFactory.CreatePreviewStateManager(executor, previewContext);
        try
        {
            var currentTime = executor.GetCurrentTimestamp(cancellationToken);
            var data = operations.GetData(currentTime, cancellationToken);
            // When there is no data the preview state is left untouched, marked neither fresh nor
            // stale.
            if (data == null)
                return null;
            var migrationResult = _tablePopulator.Populate(null, executor, previewDefinition.SourcePreviewTableId,
                data, logger, cancellationToken);
            // Runs only after population succeeds, so a failed populate never advances the
            // migration time.
            operations.UpdateStagingTableLastMigrationTime();
            previewStateManager.MarkAsFresh(previewDefinition, previewSettings);
            return migrationResult;
        }
        catch (Exception)
        {
            // The bare throw keeps the original exception and its stack after the preview is
            // marked stale.
            previewStateManager.MarkAsStale(previewDefinition);
            throw;
        }
    }
}
