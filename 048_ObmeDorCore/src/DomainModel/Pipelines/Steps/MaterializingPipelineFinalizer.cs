/*
 * Finalizes a pipeline's warehouse table through two entry points. PublishFinalSchema drops the
 * table's view, lets a rename worker adjust a previously published table, creates or recreates the
 * table from the final schema, records the published table id, refreshes indexes and invalidates
 * the incremental-load timestamp unless the table was kept as it was. FinalizeFinalSchema may
 * clear timestamps to force a full load, materializes data from the pipeline view into the table
 * and then stores the new timestamp. Each call builds its repositories from the command executor
 * of the supplied warehouse context.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Serilog;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Indexes;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;
using ObmeDor.SummaryModel;
using Pelvazo.Primitives;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps;

public class MaterializingPipelineFinalizer : IMaterializingPipelineFinalizer
{
    private IWarehouseMaterializer materializer;
    private IWarehouseIncrementalLoadTimestampRepositoryFactory timestampFactory;
    private IWarehouseIncrementalLoadTimestampRepositoryUpdaterFactory updaterFactory;
    private IPipelineWarehouseIndexes indexes;
    private IPipelinePublishedWarehouseTablesRepositoryFactory publishedTableRepoFactory;
    private IWarehouseIncrementalLoadTimestampClearer _warehouseIncrementalLoadTimestampClearer;
    private IOptimizeForWarehouseReportingProvider _optimizeForWarehouseReportingProvider;

    public MaterializingPipelineFinalizer(IWarehouseMaterializer warehouseMaterializer, IWarehouseIncrementalLoadTimestampRepositoryFactory timestampRepositoryFactory, IWarehouseIncrementalLoadTimestampRepositoryUpdaterFactory incrementalLoadExecutorFactory, IPipelineWarehouseIndexes pipelineWarehouseIndexes, IPipelinePublishedWarehouseTablesRepositoryFactory publishedWarehouseTablesRepositoryFactory, IWarehouseIncrementalLoadTimestampClearer warehouseIncrementalLoadTimestampClearer, IOptimizeForWarehouseReportingProvider optimizeForWarehouseReportingProvider)
    {
        materializer = warehouseMaterializer;
        timestampFactory = timestampRepositoryFactory;
        updaterFactory = incrementalLoadExecutorFactory;
        indexes = pipelineWarehouseIndexes;
        publishedTableRepoFactory = publishedWarehouseTablesRepositoryFactory;
        _warehouseIncrementalLoadTimestampClearer = warehouseIncrementalLoadTimestampClearer;
        _optimizeForWarehouseReportingProvider = optimizeForWarehouseReportingProvider;
    }

    public void PublishFinalSchema(IPipeline pipeline, IWarehouseOperationContext warehouseContext, WarehouseTableSchema finalSchema, ILogger logger, CancellationToken cancellationToken)
    {
        IWarehouseCommandExecutor commandExecutor = warehouseContext.CommandExecutor;
        IWarehouseTableId warehouseTableId = pipeline.WarehouseTableId;
        // The view is dropped before any rename or recreation of the table further down in this
        // method.
        commandExecutor.DropView(warehouseTableId, cancellationToken);
        IPipelinePublishedWarehouseTablesRepository publishedTableRepository = CreatePublishedTableRepository(commandExecutor);
        IWarehouseIncrementalLoadTimestampRepository timestampRepository = CreateWarehouseIncrementalLoadTimestampRepository(commandExecutor);

        var renameWorker = new PublishedTableRenameWorker(commandExecutor);
        // The worker gets both repositories, so it can act on published-table records and
        // timestamps before the table is created below.
        renameWorker.RenamePublishedTableIfRequired(pipeline, warehouseTableId, publishedTableRepository, timestampRepository, logger, cancellationToken);

        // The returned status drives both the debug log message and whether the timestamp is
        // invalidated at the end.
        TableCreationStatus creationStatus = commandExecutor.CreateOrRecreateTable(warehouseTableId, finalSchema, logger, cancellationToken);
        
        // Records pipeline.WarehouseTableId as the published table for pipeline.Id once the table
        // exists.
        SetPublishedWarehouseTableId(pipeline, publishedTableRepository);
        LogWarehouseTableCreationResult(creationStatus, logger);
        logger.Debug("Updating indexes");
        // Valid indexes are derived from pipeline.Schema rather than finalSchema, filtered with
        // the reporting-optimization provider.
        IEnumerable<WarehouseIndex> validWarehouseIndexes = indexes.ValidWarehouseIndexes(pipeline, pipeline.Schema, _optimizeForWarehouseReportingProvider);
        commandExecutor.UpdateIndexes(warehouseTableId, validWarehouseIndexes, logger, cancellationToken);
        // A table that was kept keeps its timestamp. NewlyCreated invalidates with reason
        // TableNewlyCreated, and any other status, such as ExistsRecreated, invalidates with
        // reason TableRecreated, so the next load is a full one.
        if (creationStatus != TableCreationStatus.ExistsNotDropped)
        {
            timestampRepository.InvalidateTimestamp(warehouseTableId,
                creationStatus == TableCreationStatus.NewlyCreated ? new FullLoadReason(FullLoadReasonCode.TableNewlyCreated) : new FullLoadReason(FullLoadReasonCode.TableRecreated));
        }
    }

    public void FinalizeFinalSchema(IPipeline pipeline, IWarehouseOperationContext warehouseContext, WarehouseTableSchema finalSchema, ITableId pipelineWarehouseView, WarehouseTimeStamp timestamp, ObmeDor.Core.IncrementalLoad.ProcessIncrementalLoadSettings processIncrementalLoadSettings, MaterializeResultInfo materializeInfo, PipelineSettingSummary pipelineSettingSummary, ILogger logger, CancellationToken cancellationToken)
    {
        IWarehouseCommandExecutor executor = warehouseContext.CommandExecutor;
        // Collects the database objects created during materialization so the finally block can
        // drop them.
        IMaterializeContext materializeContext = new MaterializeContext();

        try
        {
            IWarehouseIncrementalLoadTimestampRepositoryUpdater updater = updaterFactory.CreateIncrementalLoadTimestampRepositoryUpdater(pipeline, finalSchema);
            IWarehouseIncrementalLoadTimestampRepository repository = CreateWarehouseIncrementalLoadTimestampRepository(executor);

            // We need to clear the timestamp here to force a full load
            // Otherwise we might not run a full load during the materialization stage depending on the validity of the timestamps
            _warehouseIncrementalLoadTimestampClearer.ClearTimestampToForceFullLoadIfRequired(pipeline, pipeline.WarehouseTableId, processIncrementalLoadSettings.IncrementalLoadType, pipelineSettingSummary, executor, repository, cancellationToken);

            materializer.Materialize(pipeline, executor, pipelineWarehouseView, finalSchema, materializeContext, timestamp, processIncrementalLoadSettings, materializeInfo, logger, cancellationToken);
            // Runs only if Materialize returns without throwing, so a failed materialization
            // stores no new timestamp. The load type is mapped first, so FullLoad is stored as
            // AddAndUpdate.
            updater.UpdateRepository(pipeline.WarehouseTableId, repository, pipelineSettingSummary, GetIncrementalLoadType(processIncrementalLoadSettings), timestamp);
        }
        finally
        {
            // Cleanup uses CancellationToken.None so temporary objects are still dropped when the
            // caller's token has been cancelled or an exception is propagating.
            materializeContext.DatabaseObjects.ForEach(o => executor.DropDatabaseObject(o, CancellationToken.None));
        }
    }

    private IPipelinePublishedWarehouseTablesRepository CreatePublishedTableRepository(IWarehouseCommandExecutor executor)
    {
        return publishedTableRepoFactory.Create(executor);
    }

    private IWarehouseIncrementalLoadTimestampRepository CreateWarehouseIncrementalLoadTimestampRepository(IWarehouseCommandExecutor executor)
    {
        return timestampFactory.CreateRepository(executor);
    }

    /// <summary>
    /// Statuses other than the three handled cases produce no log entry.
    /// </summary>
    private static void LogWarehouseTableCreationResult(TableCreationStatus creationStatus, ILogger logger)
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

    /// <summary>
    /// Maps the process load type to the timestamp type stored in the repository. For example,
    /// FullLoad becomes AddAndUpdate and AddOnly stays AddOnly. Any other value throws
    /// InvalidOperationException with the enum name as its message, which also aborts the
    /// surrounding materialization step after the data has been written.
    /// </summary>
    private static IncrementalLoadTimestampType GetIncrementalLoadType(ProcessIncrementalLoadSettings processIncrementalLoadSettings)
    {
        IncrementalLoadTimestampType timestampType;
        switch (processIncrementalLoadSettings.IncrementalLoadType)
        {
            case ProcessIncrementalLoadType.AddAndUpdate:
            case ProcessIncrementalLoadType.FullLoad:
                timestampType = IncrementalLoadTimestampType.AddAndUpdate;
                break;
            case ProcessIncrementalLoadType.AddOnly:
                timestampType = IncrementalLoadTimestampType.AddOnly;
                break;
            default:
                throw new InvalidOperationException(processIncrementalLoadSettings.IncrementalLoadType.ToString());
        }

        return timestampType;
    }

    /// <summary>
    /// Links the pipeline's id to its current warehouse table id in the published-tables
    /// repository.
    /// </summary>
    private static void SetPublishedWarehouseTableId(IPipeline pipeline, IPipelinePublishedWarehouseTablesRepository repository)
    {
        repository.SetPublishedWarehouseTableId(pipeline.Id, pipeline.WarehouseTableId);
    }
}
