/*
 * Gathers warehouse statistics for pipelines: combined staging row counts, warehouse table row
 * counts and last process times. The batch path runs three lookups over the command executor once,
 * then builds each pipeline's properties from them. The single-pipeline path queries each figure
 * for one table. Each lookup catches WarehouseException and returns an empty result, so a failing
 * query leaves that figure absent instead of aborting the call.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;

namespace ObmeDor.UI.Models.Pipeline;

[SingleInstance]
public class PipelineWarehousePropertiesPopulator
{
    private IWarehouseTableMigrationHistoryRepositoryFactory _warehouseTableMigrationHistoryRepositoryFactory;
    private IPipelineStagingRowCountsProvider _pipelineStagingRowCountsProvider;

    public PipelineWarehousePropertiesPopulator(
        IWarehouseTableMigrationHistoryRepositoryFactory warehouseTableMigrationHistoryRepositoryFactory,
        IPipelineStagingRowCountsProvider pipelineStagingRowCountsProvider)
    {
        _warehouseTableMigrationHistoryRepositoryFactory = warehouseTableMigrationHistoryRepositoryFactory;
        _pipelineStagingRowCountsProvider = pipelineStagingRowCountsProvider;
    }

    /// <summary>
    /// All three lookups run eagerly before returning, but the per-pipeline build is a deferred
    /// Select. BuildPropertiesForPipeline therefore runs each time the result is enumerated.
    /// </summary>
    public IEnumerable<(DomainObjectId pipelineId, PipelineWarehouseProperties Properties)> PopulatePipelineWarehouseProperties(
        IReadOnlyList<IPipeline> pipelines,
        IWarehouseCommandExecutor commandExecutor,
        CancellationToken cancellationToken)
    {
        // Keyed by pipeline id.
        IReadOnlyDictionary<DomainObjectId, long?> combinedStagingTablesRowCount = _pipelineStagingRowCountsProvider.CombinedStagingRowCountsSafe(commandExecutor, cancellationToken);
        // Keyed by resolved NamedTableId, unlike the row counts, which use the unresolved table
        // id.
        IReadOnlyDictionary<NamedTableId, Maybe<WarehouseTimeStamp>> lastProcessTimes = GetLastProcessTimesSafe(commandExecutor, cancellationToken);
        IReadOnlyDictionary<ITableId, long?> warehouseTableRowCounts =GetWarehouseTableRowCountsSafe(pipelines, commandExecutor, cancellationToken);
        // The executor's schema info is passed along so each pipeline's table id can be resolved
        // to the key the last-process-time map uses.
        return pipelines.Select(p => (p.Id, BuildPropertiesForPipeline(p, combinedStagingTablesRowCount, warehouseTableRowCounts, lastProcessTimes, commandExecutor.SchemaInfo)));
    }

    /// <summary>
    /// Populate the properties for a single pipeline.
    /// </summary>
    public PipelineWarehouseProperties PopulatePipelineWarehouseProperties(IPipeline pipeline, IWarehouseCommandExecutor commandExecutor, CancellationToken cancellationToken)
    {
        // Unlike the batch path, these calls query only this pipeline's tables.
        long? combinedStagingTablesRowCount = _pipelineStagingRowCountsProvider.CombinedStagingRowCountSafe(pipeline, commandExecutor, cancellationToken);
        IWarehouseTableId warehouseTableId = pipeline.WarehouseTableId;
        Maybe<WarehouseTimeStamp> lastProcessTimes = GetLastProcessTimeSafe(commandExecutor, warehouseTableId, cancellationToken);
        long? warehouseTableRowCounts = GetWarehouseTableRowCountSafe(commandExecutor, cancellationToken, warehouseTableId);
        return new PipelineWarehouseProperties(combinedStagingTablesRowCount, warehouseTableRowCounts, lastProcessTimes);
    }

    private IReadOnlyDictionary<NamedTableId, Maybe<WarehouseTimeStamp>> GetLastProcessTimesSafe(IWarehouseCommandExecutor commandExecutor, CancellationToken cancellationToken)
    {
        // A repository is created from the given executor on each call, so it always targets the
        // executor's warehouse.
        IWarehouseTableMigrationHistoryRepository history = _warehouseTableMigrationHistoryRepositoryFactory.CreateRepository(commandExecutor);
        try
        {
            IReadOnlyDictionary<NamedTableId, Maybe<WarehouseTimeStamp>> lastProcessTimes = history.RetrieveLastProcessTimes(cancellationToken);
            return lastProcessTimes;
        }
        catch (WarehouseException ex)
        {
            // On failure, every pipeline in the batch gets no last process time, while the other
            // two lookups still run. Exceptions of other types propagate.
            return new Dictionary<NamedTableId, Maybe<WarehouseTimeStamp>>();
        }
    }

    private Maybe<WarehouseTimeStamp> GetLastProcessTimeSafe(IWarehouseCommandExecutor commandExecutor, IWarehouseTableId tableId, CancellationToken cancellationToken)
    {
        IWarehouseTableMigrationHistoryRepository history = _warehouseTableMigrationHistoryRepositoryFactory.CreateRepository(commandExecutor);
        try
        {
            Maybe<WarehouseTimeStamp> lastProcessTime = history.RetrieveLastProcessTime(tableId, cancellationToken);
            return lastProcessTime;
        }
        catch (WarehouseException ex)
        {
            // On failure this reports no last process time rather than throwing.
            return Maybe.None<WarehouseTimeStamp>();
        }
    }

    private static IReadOnlyDictionary<ITableId, long?> GetWarehouseTableRowCountsSafe(IReadOnlyList<IPipeline> pipelines, IWarehouseCommandExecutor commandExecutor, CancellationToken cancellationToken)
    {
        // All pipelines' tables are counted in a single GetTableRowCounts call.
        IWarehouseTableId[] warehouseTableIds = pipelines.Select(p => p.WarehouseTableId).ToArray();
        try
        {
            return commandExecutor.GetTableRowCounts(warehouseTableIds, cancellationToken);
        }
        catch (WarehouseException ex)
        {
            // One failure discards the counts for every table in the batch.
            return new Dictionary<ITableId, long?>();
        }
    }

    private static long? GetWarehouseTableRowCountSafe(IWarehouseCommandExecutor commandExecutor, CancellationToken cancellationToken, IWarehouseTableId warehouseTableId)
    {
        try
        {
            // Existence is checked first, so a table not yet created yields null instead of a
            // count query against it.
            long? warehouseTableRowCounts = commandExecutor.TableExists(warehouseTableId, cancellationToken)
                ? commandExecutor.GetTableRowCount(warehouseTableId, cancellationToken)
                : null;
            return warehouseTableRowCounts;
        }
        catch (WarehouseException ex)
        {
            // A failed existence check or count is reported the same way as a missing table.
            long? warehouseTableRowCounts = null;
            return warehouseTableRowCounts;
        }
    }

    private static PipelineWarehouseProperties BuildPropertiesForPipeline(
        IPipeline pipeline,
        IReadOnlyDictionary<DomainObjectId, long?> combinedStagingTablesRowCount,
        IReadOnlyDictionary<ITableId, long?> warehouseTableRowCounts,
        IReadOnlyDictionary<NamedTableId, Maybe<WarehouseTimeStamp>> lastProcessTimes,
        IWarehouseSchemaInfo schemaInfo)
    {
        IWarehouseTableId warehouseTableId = pipeline.WarehouseTableId;
        // Last process times are keyed by the resolved NamedTableId, so the id is resolved here
        // before the lookup.
        NamedTableId warehouseTable = schemaInfo.Resolve(warehouseTableId);

        long? stagingTableCount = combinedStagingTablesRowCount.Get(pipeline.Id);
        // Row counts were keyed by the IWarehouseTableId passed to GetTableRowCounts, so the
        // unresolved id is used here.
        long? warehouseTableRowCount = warehouseTableRowCounts.Get(warehouseTableId);
        Maybe<WarehouseTimeStamp> warehouseLastProcessTime = lastProcessTimes.Get(warehouseTable);

        return new PipelineWarehouseProperties(stagingTableCount, warehouseTableRowCount, warehouseLastProcessTime);
    }
}
