/*
 * Publishes a pipeline's change-tracking output once its final schema has been published. It makes
 * sure a physical tracking table exists under the current generated id, then publishes a
 * compensating view over it. A table previously recorded for the pipeline under another id is
 * first moved to the new id, together with its incremental-load timestamp. When the table ends up
 * new or recreated, the timestamp is invalidated with a full-load reason. The repositories and
 * table operations all share the operation context's command executor.
 */
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.PublishedHistoryTables;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;
using Serilog;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps;

/// <summary>
/// Handles the work done by a <see cref="ChangeTrackingPublishStep" />.
/// </summary>
[InstancePerDependency]
public class ChangeTrackingPipelinePublisher(
    IWarehouseIncrementalLoadTimestampRepositoryFactory timestampRepositoryFactory,
    IPublishedHistoryTablesRepositoryFactory publishedHistoryTablesRepositoryFactory,
    IProcessTableIdGenerator processTableIdGenerator,
    INonMaterializingPipelineFinalizer viewFinalizer,
    ICompositeKeysProvider compositeKeysProvider)
{
    #region Public Methods
    public void Publish(
        IProcessingContext context,
        IPipeline pipeline,
        IWarehouseOperationContext warehouseContext,
        WarehouseTableSchema finalSchema,
        ModelProcessOptions modelProcessOptions,
        ILogger logger, CancellationToken cancellationToken)
    {
        viewFinalizer.PublishFinalSchema(context, pipeline, warehouseContext, finalSchema, logger, cancellationToken);
        var pipelineSchema = pipeline.Schema;
        // One column set (warehouse keys, tracked and compensating columns) feeds both the table
        // schema and the view query, keeping the two consistent.
        var columns = GetChangeTrackingColumns(pipeline, pipelineSchema);
        var readWriteExecutor = warehouseContext.CommandExecutor;

        var changeTrackingTableId = processTableIdGenerator.CreateChangeTrackingTableId(pipeline);

        // Must run before the create step, so that a table carried over from an old id is what
        // CreateOrRecreateTable sees.
        RenameChangeTrackingTableIfRequired(pipeline, changeTrackingTableId, readWriteExecutor, logger, cancellationToken);
        var tableCreationStatus = CreateOrUpdateTrackingTable(changeTrackingTableId, pipeline, readWriteExecutor, columns, modelProcessOptions, logger, cancellationToken);
        LogChangeTrackingTableCreationResult(tableCreationStatus, logger);
        // ExistsNotDropped means the structure was already current, so the stored timestamp stays
        // valid and loading can remain incremental.
        if (tableCreationStatus != TableCreationStatus.ExistsNotDropped)
        {
            // For example, a first publish yields NewlyCreated and reason TableNewlyCreated, while
            // ExistsRecreated yields TableRecreated.
            var fullLoadReason = tableCreationStatus == TableCreationStatus.NewlyCreated
                ? new FullLoadReason(FullLoadReasonCode.TableNewlyCreated)
                : new FullLoadReason(FullLoadReasonCode.TableRecreated);
            CreateWarehouseIncrementalLoadTimestampRepository(readWriteExecutor)
                .InvalidateTimestamp(changeTrackingTableId, fullLoadReason);
        }

        var compositeKeys = compositeKeysProvider.GetCompositeKeys(pipeline, pipelineSchema, true).ToList();
        // The query combines the tracking table id, the same column set used for the table and the
        // pipeline's composite keys.
        var querySql = ChangeTrackingCompensatingView.GenerateQuery(changeTrackingTableId, columns, compositeKeys);
        var changeTrackingViewId = processTableIdGenerator.CreateChangeTrackingViewId(pipeline);
        warehouseContext.CreateAndStorePublishedView(changeTrackingViewId, querySql, pipeline, logger, cancellationToken);
    }
    #endregion

    #region Auxiliary Methods
    /// <summary>
    /// Does nothing when no table is recorded for the pipeline, when the recorded id equals the new
    /// one under the executor's schema info, or when the recorded table is gone; in that last case
    /// CreateOrUpdateTrackingTable later overwrites the stale record.
    /// </summary>
    private void RenameChangeTrackingTableIfRequired(
        IPipeline pipeline,
        ITableId newTableId,
        IWarehouseCommandExecutor commandExecutor,
        ILogger logger,
        CancellationToken cancellationToken)
    {
        var repository = CreatePublishedHistoryTablesRepository(commandExecutor);
        var timestampRepository = CreateWarehouseIncrementalLoadTimestampRepository(commandExecutor);

        var oldTableId = repository.GetTable(pipeline.Id, cancellationToken);
        if (oldTableId == null ||
            oldTableId.EqualsTableId(newTableId, commandExecutor.SchemaInfo))
        {
            return;
        }

        if (!commandExecutor.TableExists(oldTableId, cancellationToken))
        {
            return;
        }

        // The table is replaced first, then the registry and timestamp are pointed at the new id,
        // so the load state follows the data.
        commandExecutor.ReplaceTable(newTableId, oldTableId, logger);
        repository.SetTable(pipeline.Id, newTableId);
        timestampRepository.MoveTimestamp(oldTableId, newTableId);
    }

    /// <summary>
    /// Records the id for the pipeline on every status, including ExistsNotDropped, so the rename
    /// step reads the current id on the next publish.
    /// </summary>
    private TableCreationStatus CreateOrUpdateTrackingTable(ITableId tableId, IPipeline pipeline, IWarehouseCommandExecutor commandExecutor, ChangeTrackingColumns columns,
        ModelProcessOptions modelProcessOptions, ILogger logger, CancellationToken cancellationToken)
    {
        var tableSchema = ChangeTracking.GenerateTrackingTableSchema(pipeline, columns, modelProcessOptions);
        var status = commandExecutor.CreateOrRecreateTable(tableId, tableSchema, logger, cancellationToken);
        CreatePublishedHistoryTablesRepository(commandExecutor).SetTable(pipeline.Id, tableId);
        return status;
    }

    private static ChangeTrackingColumns GetChangeTrackingColumns(IPipeline pipeline, IPipelineTableSchema pipelineSchema) =>
        new(pipeline.WarehouseKeyColumns(pipelineSchema),
            ChangeTracking.GetTrackedColumns(pipelineSchema),
            ChangeTracking.GetCompensatingColumns(pipeline, pipelineSchema));

    /// <summary>
    /// There is no default branch, so any other status logs nothing.
    /// </summary>
    private static void LogChangeTrackingTableCreationResult(TableCreationStatus creationStatus, ILogger logger)
    {
        switch (creationStatus)
        {
            case TableCreationStatus.NewlyCreated:
                logger.Debug("Warehouse table created");
                break;
            case TableCreationStatus.ExistsNotDropped:
                logger.Debug("Warehouse table structure up to date");
                break;
            case TableCreationStatus.ExistsRecreated:
                logger.Debug("Warehouse table structure updated");
                break;
        }
    }

    private IPublishedHistoryTablesRepository CreatePublishedHistoryTablesRepository(IWarehouseCommandExecutor executor) =>
        publishedHistoryTablesRepositoryFactory.Create(executor);

    private IWarehouseIncrementalLoadTimestampRepository CreateWarehouseIncrementalLoadTimestampRepository(IWarehouseCommandExecutor executor) =>
        timestampRepositoryFactory.CreateRepository(executor);
    #endregion
}
