/*
 * Builds a breakdown of warehouse storage use for the model. Collect reads the size of every table
 * from the command executor, gathers table ids keyed by pipeline id from the providers, and then
 * assigns table sizes to categories: Pelvazo and snapshot tables, a set of buckets for each
 * pipeline, and REST tables registered under more than one pipeline. A shared visited set records
 * each table id passed to an aggregation, so tables no step claimed are reported as uncategorized.
 * Staging and materialized warehouse totals are computed separately from schema and name rules,
 * and the result is stored in CachedInfo before it is returned.
 */
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using GarmeFen.Core;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Steps.Forecasting.Publishing;
using ObmeDor.Core.DomainModel.Pipelines.Steps.Rest.Publishing;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Security.Warehouse;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.DomainModel.Pipelines.Jobs
{
    public class ProcessWarehouseInfoCollector : IProcessWarehouseInfoCollector
    {
        private IReadOnlyModel model;
        private IWarehouseOperationContext warehouseOperationContext;
        private IPipelineStagingTableIdsProvider stagingTableIdsProvider;
        private IPipelineHistoryTableIdsProvider historyTableIdsProvider;
        private IPipelineProcessingTableIdsProvider processingTableIdsProvider;
        private IPublishedRestTablesRepositoryFactory restTablesRepositoryFactory;
        private IPipelineForecastingTablesIdsProvider forecastingTablesIdsProvider;
        /// <summary>
        /// Used for the storage-limit and allocated-space queries, while the logger passed to
        /// Collect is used only to report a failure.
        /// </summary>
        private Serilog.ILogger injectedLogger;

        /// <inheritdoc/>
        public ModelProcessWarehouseInfo CachedInfo { get; private set; }

        public ProcessWarehouseInfoCollector(
            IReadOnlyModel model,
            IWarehouseOperationContext warehouseOperationContext,
            IPipelineStagingTableIdsProvider stagingTableIdsProvider,
            IPipelineHistoryTableIdsProvider historyTableIdsProvider,
            IPipelineProcessingTableIdsProvider processingTableIdsProvider,
            IPublishedRestTablesRepositoryFactory restTablesRepositoryFactory,
            IPipelineForecastingTablesIdsProvider forecastingTablesIdsProvider,
            Serilog.ILogger injectedLogger
        )
        {
            this.model = model;
            this.warehouseOperationContext = warehouseOperationContext;
            this.stagingTableIdsProvider = stagingTableIdsProvider;
            this.historyTableIdsProvider = historyTableIdsProvider;
            this.processingTableIdsProvider = processingTableIdsProvider;
            this.restTablesRepositoryFactory = restTablesRepositoryFactory;
            this.forecastingTablesIdsProvider = forecastingTablesIdsProvider;
            this.injectedLogger = injectedLogger;
        }

        /// <inheritdoc/>
        public ModelProcessWarehouseInfo Collect(ILogger logger, CancellationToken cancellationToken)
        {
            // Any exception is logged as a warning and rethrown, so a failed call leaves
            // CachedInfo at its previous value.
            try
            {
                // Prepare

                var schemaInfo = this.warehouseOperationContext.CommandExecutor.SchemaInfo;

                // A repository is created on each call and bound to the current command executor.
                var restTablesRepository = this.restTablesRepositoryFactory.CreateRepository(
                    this.warehouseOperationContext.CommandExecutor
                );

                // Get information about physical tables in warehouse

                var spaceUsedByTables = this.warehouseOperationContext
                    .CommandExecutor
                    .GetSpaceUsedByTables(
                        cancellationToken
                    );

                // Unused space is computed from the full table dictionary, independent of how
                // tables are categorized below.
                var unusedSpace = CalculateUnusedSpace(spaceUsedByTables, cancellationToken);

                var previewAndStagingTableIdsLookup = this.stagingTableIdsProvider.GetPreviewAndStagingTableIds(
                    this.warehouseOperationContext.CommandExecutor,
                    cancellationToken
                );

                var historyAndChangeTrackingTableIdsLookup = this.historyTableIdsProvider.GetHistoryTableIds(
                    this.warehouseOperationContext.CommandExecutor,
                    cancellationToken
                );

                var processingTableIdsLookup = this.processingTableIdsProvider.GetProcessingTableIds(
                    this.warehouseOperationContext.CommandExecutor,
                    cancellationToken
                );

                var restTables = restTablesRepository.RetrieveAllTableIds(
                    cancellationToken
                );

                // Tables that aren't registered under a single pipeline are considered to be shared
                // across multiple pipelines and aren't included in relevant pipeline's statistics.

                var sharedRestTables = restTables
                    .GroupBy(t => t.TableId)
                    .Select(g => g.CountExceeds(1) ? g.Key : null)
                    .NotNull()
                    .ToHashSet();

                // Example: if table T is registered under pipelines A and B, T is in
                // sharedRestTables, neither A's nor B's lookup entry contains it, and its size
                // goes into sharedRestTableSizes instead.
                var restTablesLookup = restTables
                    .Where(t => !sharedRestTables.Contains(t.TableId))
                    .ToLookup(v => v.PipelineId, v => v.TableId);

                var forecastingTablesLookup = this.forecastingTablesIdsProvider.GetAllForecastTableIds(
                    this.warehouseOperationContext.CommandExecutor,
                    cancellationToken
                );

                // Holds each id handed to an aggregation, including ids with no size entry; it is
                // read only when building the uncategorized list.
                var visited = new HashSet<NamedTableId>();

                // The order of these aggregations matters: the Pelvazo schema and the snapshot
                // index table are claimed first, then other snapshot tables, then pipelines, then
                // shared REST tables. A table counted by an earlier step is still counted again by
                // a later one if listed there, since visited only tracks membership and does not
                // filter.
                var pelvazoTablesUsage = AggregateSpaceUsed(
                        spaceUsedByTables.Where(kv =>
                            kv.Key.Schema == schemaInfo.PelvazoSchema ||
                            kv.Key.Schema == schemaInfo.SnapshotsSchema && kv.Key.Table == SnapshotIndexSchema.TableId.Table
                        ),
                        visited
                    );

                // The two filters split the snapshots schema, so each snapshots table lands in
                // exactly one of these two totals.
                var snapshotTablesUsage = AggregateSpaceUsed(
                        spaceUsedByTables.Where(kv =>
                            kv.Key.Schema == schemaInfo.SnapshotsSchema && kv.Key.Table != SnapshotIndexSchema.TableId.Table
                        ),
                        visited
                    );

                // ToDictionary forces this Select to run in full, so every pipeline has marked its
                // tables in visited before the uncategorized list is built. Pipelines whose
                // buckets are all empty come back as null and are dropped. AllPipelines must yield
                // each pipeline once, since ToDictionary throws on a duplicate key.
                var pipelinesSpaceUsed = this.model.AllPipelines.Select(pipeline =>
                    (
                        pipeline,
                        PipelineSpaceUsed(
                            pipeline,
                            spaceUsedByTables,
                            previewAndStagingTableIdsLookup,
                            historyAndChangeTrackingTableIdsLookup,
                            restTablesLookup,
                            forecastingTablesLookup,
                            processingTableIdsLookup,
                            visited
                        )
                    )
                )
                .Where(kv => kv.Item2 != null)
                .ToDictionary(kv => kv.pipeline, kv => kv.Item2);

                // Each shared REST id expands to both its result table and its temp processing
                // table, so both sizes are counted in the shared total.
                var sharedRestTableIds = sharedRestTables.SelectMany(t => RestCandidateTables(t, schemaInfo)).ToHashSet();

                var sharedRestTableSizes = AggregateSpaceUsed(
                    spaceUsedByTables.Where(t => sharedRestTableIds.Contains(t.Key)),
                    visited
                );

                // This split does not touch visited, so these totals overlap the other categories
                // and have no effect on the uncategorized list.
                var (stagingSize, materializedWarehouseSizeTotal) = StagingAndMaterializedWarehouseSize(
                    spaceUsedByTables
                );

                var storageLimit = this.warehouseOperationContext.CommandExecutor.GetStorageLimit(
                    this.injectedLogger,
                    cancellationToken
                );

                // Tables that no aggregation above listed become custom tables, each keeping its
                // own size.
                var uncategorized = spaceUsedByTables
                    .Where(kv => !visited.Contains(kv.Key))
                    .Select(kv => new CustomTableSpaceUsed(kv.Key, kv.Value))
                    .ToList();

                // The same instance is cached and returned.
                ModelProcessWarehouseInfo infoResult = this.CachedInfo = new ModelProcessWarehouseInfo(
                    pipelinesSpaceUsed,
                    stagingSize,
                    materializedWarehouseSizeTotal,
                    storageLimit,
                    uncategorized,
                    sharedRestTableSizes,
                    pelvazoTablesUsage,
                    snapshotTablesUsage,
                    unusedSpace,
                    this.model.CountTotalWarehouseSpaceByAllocatedSpace
                );

                return infoResult;
            }
            catch (Exception e)
            {

                logger.Warning(
                    e,
                    "An error occurred whilst collecting statistics about the warehouse"
                );

                throw;
            }
        }

        /// <summary>
        /// Returns zero without querying the warehouse when the model does not count space by
        /// allocation. Otherwise it subtracts the summed Used size of all tables from the allocated
        /// space and clamps at zero: allocated 1000 KB with 700 KB used gives 300 KB, and with 1200
        /// KB used gives 0.
        /// </summary>
        private SizeInKilobytes CalculateUnusedSpace(
            IDictionary<NamedTableId, WarehouseSpaceUsed> spaceUsedByTables,
            CancellationToken cancellationToken)
        {
            if (!this.model.CountTotalWarehouseSpaceByAllocatedSpace)
            {
                return new(0);
            }

            var allocatedSpace = this.warehouseOperationContext.CommandExecutor.GetAllocatedSpace(
                this.injectedLogger,
                cancellationToken);

            var spaceUsedByModel = ModelSpaceUsed(spaceUsedByTables);

            var unusedSpace = new SizeInKilobytes(allocatedSpace.Value - spaceUsedByModel.Value);

            if (unusedSpace <= 0)
            {
                return new(0);
            }

            return unusedSpace;
        }

        /// <summary>
        /// Sums the Used size of every table. If the sum overflows, the result saturates at
        /// long.MaxValue, which makes CalculateUnusedSpace return zero.
        /// </summary>
        private static SizeInKilobytes ModelSpaceUsed(IDictionary<NamedTableId, WarehouseSpaceUsed> spaceUsed)
        {
            try
            {
                return new SizeInKilobytes(spaceUsed.Values.Sum(s => s.Used));
            }
            catch (OverflowException)
            {
                return new SizeInKilobytes(long.MaxValue);
            }
        }

        /// <summary>
        /// Splits one pipeline's tables into seven buckets and returns null when every bucket is
        /// empty. An ILookup indexer returns an empty sequence for an unknown key, so a pipeline
        /// missing from any lookup simply contributes nothing there. Ids in the preview and staging
        /// lookup that belong to neither schema are not aggregated and are not marked visited.
        /// </summary>
        private PipelineSpaceUsed? PipelineSpaceUsed(
            IPipeline pipeline,
            IDictionary<NamedTableId, WarehouseSpaceUsed> spaceUsed,
            ILookup<DomainObjectId, NamedTableId> previewAndStagingTableIdsLookup,
            ILookup<DomainObjectId, NamedTableId> historyAndChangeTrackingTableIdsLookup,
            ILookup<DomainObjectId, RestResultTableId> restTableIdsLookup,
            ILookup<DomainObjectId, ForecastingResultTableId> forecastingTablesLookup,
            ILookup<DomainObjectId, NamedTableId> processingTableIdsLookup,
            HashSet<NamedTableId> visited)
        {
            var schemaInfo = this.warehouseOperationContext.CommandExecutor.SchemaInfo;

            var staging = AggregateSpaceUsed(
                previewAndStagingTableIdsLookup[pipeline.Id]
                    .Where(t => t.Schema == schemaInfo.StagingSchema),
                spaceUsed,
                visited
            );

            var warehouseTables = new List<NamedTableId>();

            // History-lookup ids outside the history schema count toward the warehouse bucket, and
            // ids inside it go to historyAndChangeTracking below.
            warehouseTables.AddRange(
                historyAndChangeTrackingTableIdsLookup[pipeline.Id]
                    .Where(t => t.Schema != schemaInfo.HistorySchema)
            );

            // The pipeline's own warehouse table is always included and marked visited, even when
            // it has no size entry.
            warehouseTables.Add(schemaInfo.Resolve(pipeline.WarehouseTableId));

            var warehouse = AggregateSpaceUsed(
                warehouseTables,
                spaceUsed,
                visited
            );

            var historyAndChangeTracking = AggregateSpaceUsed(
                historyAndChangeTrackingTableIdsLookup[pipeline.Id]
                    .Where(t => t.Schema == schemaInfo.HistorySchema),
                spaceUsed,
                visited
            );

            // Only the REST result tables are counted here. Their temp counterparts are counted
            // under additional processing below.
            var restTables = AggregateSpaceUsed(
                restTableIdsLookup[pipeline.Id]
                    .Select(t => RestTable(t, schemaInfo)),
                spaceUsed,
                visited
            );

            var forecastingTables = AggregateSpaceUsed(
                forecastingTablesLookup[pipeline.Id]
                    .Select(t => schemaInfo.Resolve(t)),
                spaceUsed,
                visited
            );

            var preview = AggregateSpaceUsed(
                previewAndStagingTableIdsLookup[pipeline.Id]
                    .Where(t => t.Schema == schemaInfo.PreviewSchema),
                spaceUsed,
                visited
            );

            // Additional processing combines the temp tables derived from this pipeline's REST and
            // forecasting results with the ids supplied by the processing-table provider.
            var processingTablesIds = new List<NamedTableId>();

            processingTablesIds.AddRange(
                restTableIdsLookup[pipeline.Id]
                    .Select(t => RestProcessingTable(t, schemaInfo))
            );

            processingTablesIds.AddRange(
                forecastingTablesLookup[pipeline.Id]
                    .Select(t => ForecastingProcessingTable(t, schemaInfo))
            );

            processingTablesIds.AddRange(
                processingTableIdsLookup[pipeline.Id]
            );

            var additionalProcessing = AggregateSpaceUsed(
                processingTablesIds,
                spaceUsed,
                visited
            );

            // A null result tells Collect to leave the pipeline out of the per-pipeline
            // dictionary.
            if (staging == WarehouseSpaceUsed.None &&
                warehouse == WarehouseSpaceUsed.None &&
                historyAndChangeTracking == WarehouseSpaceUsed.None &&
                restTables == WarehouseSpaceUsed.None &&
                forecastingTables == WarehouseSpaceUsed.None &&
                preview == WarehouseSpaceUsed.None &&
                additionalProcessing == WarehouseSpaceUsed.None
            )
            {
                return null;
            }

            return new(
                staging,
                warehouse,
                historyAndChangeTracking,
                restTables,
                forecastingTables,
                preview,
                additionalProcessing
            );
        }

        /// <summary>
        /// Returns the REST result table and its temp processing table, both resolved through the
        /// schema info.
        /// </summary>
        private static IEnumerable<NamedTableId> RestCandidateTables(RestResultTableId tableId, IWarehouseSchemaInfo schemaInfo)
        {
            return new NamedTableId[]
            {
                RestTable(tableId, schemaInfo),
                RestProcessingTable(tableId, schemaInfo),
            };
        }

        private static NamedTableId RestTable(RestResultTableId tableId, IWarehouseSchemaInfo schemaInfo)
        {
            return schemaInfo.Resolve(tableId);
        }

        private static NamedTableId RestProcessingTable(RestResultTableId tableId, IWarehouseSchemaInfo schemaInfo)
        {
            // The temp table id is derived from the result table's physical name.
            return schemaInfo.Resolve(new RestResultTempTableId(tableId.PhysicalName));
        }

        private static NamedTableId ForecastingProcessingTable(ForecastingResultTableId tableId, IWarehouseSchemaInfo schemaInfo)
        {
            // Same derivation as for REST results, using the forecasting temp table type.
            return schemaInfo.Resolve(new ForecastingResultTempTableId(tableId.PhysicalName));
        }

        /// <summary>
        /// Marks every id as visited, even when spaceUsed has no entry for it. Missing ids add
        /// nothing to the total.
        /// </summary>
        private static WarehouseSpaceUsed AggregateSpaceUsed(
            IEnumerable<NamedTableId> tables,
            IDictionary<NamedTableId, WarehouseSpaceUsed> spaceUsed,
            HashSet<NamedTableId> visited)
        {
#pragma warning disable CS8603 // Possible null reference return.

            // Append builds a lazy sequence, which is evaluated once by Aggregate in the overload
            // below.
            IEnumerable<WarehouseSpaceUsed> usage = Enumerable.Empty<WarehouseSpaceUsed>();

            foreach (var t in tables)
            {
                visited.Add(t);

                if (spaceUsed.TryGetValue(t, out var su))
                {
                    usage = usage.Append(su);
                }
            }

            return AggregateSpaceUsed(usage);

#pragma warning restore CS8603 // Possible null reference return.
        }

        /// <summary>
        /// Marks each key as visited and sums every value, for callers that have already filtered
        /// the size dictionary.
        /// </summary>
        private static WarehouseSpaceUsed AggregateSpaceUsed(
            IEnumerable<KeyValuePair<NamedTableId, WarehouseSpaceUsed>> spaceUsed,
            HashSet<NamedTableId> visited)
        {
            IEnumerable<WarehouseSpaceUsed> usage = Enumerable.Empty<WarehouseSpaceUsed>();

            foreach (var kv in spaceUsed)
            {
                visited.Add(kv.Key);

                usage = usage.Append(kv.Value);
            }

            return AggregateSpaceUsed(usage);
        }

        /// <summary>
        /// Adds sizes with the WarehouseSpaceUsed + operator, starting from None, so an empty input
        /// yields None. If an addition throws OverflowException, all four size fields saturate at
        /// long.MaxValue.
        /// </summary>
        private static WarehouseSpaceUsed AggregateSpaceUsed(IEnumerable<WarehouseSpaceUsed> usage)
        {
            try
            {
                return usage.Aggregate(WarehouseSpaceUsed.None,
                    (acc, u) => acc + u
                );
            }
            catch (OverflowException)
            {
                return new WarehouseSpaceUsed(
                    used: new SizeInKilobytes(long.MaxValue),
                    reserved: new SizeInKilobytes(long.MaxValue),
                    data: new SizeInKilobytes(long.MaxValue),
                    indexSize: new SizeInKilobytes(long.MaxValue)
                );
            }
        }

        /// <summary>
        /// Separates staging from materialized warehouse totals.
        /// </summary>
        private (WarehouseSpaceUsed Staging, WarehouseSpaceUsed MaterializedWarehouse) StagingAndMaterializedWarehouseSize(
                IDictionary<NamedTableId, WarehouseSpaceUsed> spaceUsed)
        {
            var schemaInfo = this.warehouseOperationContext.CommandExecutor.SchemaInfo;

            // Keeps staging-schema tables except those whose names end in any of the five listed
            // suffixes.
            var nonTemporaryTables = spaceUsed
                .Where(
                    (tableId, _) => tableId.Schema == schemaInfo.StagingSchema
                               && !tableId.Table.EndsWith("_ST_IncLoad")
                               && !tableId.Table.EndsWith("_ST_IncDel")
                               && !tableId.Table.EndsWith("_WH_IncLoad")
                               && !tableId.Table.EndsWith("_WH_Dups")
                               && !tableId.Table.EndsWith("_CT")
                    )
                .ToList();

            // Only table names are kept, without schema. For example, keeping Staging.Customer
            // excludes both Warehouse.Customer and Supporting.Customer from the materialized
            // total.
            var stagedTableNames = nonTemporaryTables
                .Keys()
                .Select(tableId => tableId.Table)
                .ToHashSet();

            var materializedWarehouseTables = spaceUsed
                .Where((tableId, _) =>
                    (tableId.Schema == schemaInfo.WarehouseSchema || tableId.Schema == schemaInfo.SupportingSchema) &&
                    !stagedTableNames.Contains(tableId.Table) // Exclude staged tables from materialized warehouse totals
                );

            // Neither sum marks tables as visited, which is why these totals do not affect
            // categorization in Collect.
            var staging = nonTemporaryTables
                .Values()
                .Aggregate(WarehouseSpaceUsed.None, (acc, u) => acc + u);

            var materializedWarehouse = materializedWarehouseTables
                .Values()
                .Aggregate(WarehouseSpaceUsed.None, (acc, u) => acc + u);

            return (staging, materializedWarehouse);
        }
    }
}
