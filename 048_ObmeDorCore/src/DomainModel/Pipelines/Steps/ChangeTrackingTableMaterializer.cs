/*
 * Builds or refreshes a change-tracking history table for a pipeline, choosing between a full
 * rebuild and an incremental update. Materialize first finalizes the pipeline's final schema and
 * may clear the stored incremental-load timestamp. It then reads that timestamp and branches: an
 * invalid timestamp leads to a full load that carries its reason, and a valid one leads to an
 * incremental load. Both branches shape the target as a history table of key columns, non-key
 * columns and revision id, start and end columns. Each branch fills MaterializeResultInfo, records
 * process times in the migration history and stores the new timestamp. Database objects gathered
 * during the run are dropped once the chosen branch ends, whether it succeeded or threw.
 */
using System;
using System.Linq;
using System.Threading;
using Autofac.AttributeExtensions;
using Serilog;
using Pelvazo.Collections;
using ObmeDor.Core.Relational;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;
using ObmeDor.SummaryModel;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps
{
    /// <summary>
    /// Autofac creates a fresh instance for each resolution; the instance holds only readonly
    /// injected services, so all per-run data travels through method arguments.
    /// </summary>
    [InstancePerDependency]
    public class ChangeTrackingTableMaterializer
    {
        public ChangeTrackingTableMaterializer(IProcessTableIdGenerator tableIdGenerator, IWarehouseIncrementalLoadTimestampRepositoryFactory timestampRepositoryFactory,
                                               INonMaterializingPipelineFinalizer pipelineViewFinalizer,
                                               IWarehouseIncrementalLoadTimestampClearer warehouseIncrementalLoadTimestampClearer,
                                               IWarehouseTableMigrationHistoryRepositoryFactory warehouseTableMigrationHistoryRepositoryFactory,
                                               ITimestampFilteredTempTableMaterializer timestampFilteredTempTableMaterializer,
                                               IPipelineWarehouseTableIds pipelineWarehouseTableIds,
                                               IPipelineParametersProvider pipelineParametersProvider)
        {
            _tableIdGenerator = tableIdGenerator;
            _timestampRepositoryFactory = timestampRepositoryFactory;
            _pipelineViewFinalizer = pipelineViewFinalizer;
            _warehouseIncrementalLoadTimestampClearer = warehouseIncrementalLoadTimestampClearer;
            _warehouseTableMigrationHistoryRepositoryFactory = warehouseTableMigrationHistoryRepositoryFactory;
            _timestampFilteredTempTableMaterializer = timestampFilteredTempTableMaterializer;
            _pipelineWarehouseTableIds = pipelineWarehouseTableIds;
            _pipelineParametersProvider = pipelineParametersProvider;
        }
        
        /// <summary>
        /// Entry point for one run. timestamp is the current process time, which ends up stored as
        /// the new incremental-load timestamp; materializeInfo is an output that is filled with
        /// which load ran and its row counts or reason.
        /// </summary>
        public void Materialize(IPipeline pipeline, IWarehouseOperationContext warehouseContext, WarehouseTableSchema finalSchema,
            WarehouseTimeStamp timestamp, ProcessIncrementalLoadSettings processIncrementalLoadSettings,
            MaterializeResultInfo materializeInfo, ModelProcessOptions modelProcessOptions, PipelineSettingSummary pipelineSettingSummary, ILogger logger, CancellationToken cancellationToken)
        {
            // Runs before the change-tracking table is read or written, so the final schema is
            // settled first.
            _pipelineViewFinalizer.FinalizeFinalSchema(pipeline, warehouseContext, finalSchema, timestamp, processIncrementalLoadSettings, pipelineSettingSummary, logger, cancellationToken);
            
            // The pre-tracking table is the source both branches query; the change-tracking table
            // id is the target and also the key under which timestamps and process times are
            // stored.
            ITableId sourceTable = _pipelineWarehouseTableIds.GetPreTrackingTableId(pipeline);
            ChangeTrackingTableId routingTable = _tableIdGenerator.CreateChangeTrackingTableId(pipeline);

            IWarehouseCommandExecutor warehouseCommandExecutor = warehouseContext.CommandExecutor;
            IWarehouseIncrementalLoadTimestampRepository repository = CreateWarehouseIncrementalLoadTimestampRepository(warehouseCommandExecutor);
            // Runs before the timestamp is read, so anything it clears for the configured load
            // type is reflected in the read below that picks the branch.
            _warehouseIncrementalLoadTimestampClearer.ClearTimestampToForceFullLoadIfRequired(pipeline, routingTable, processIncrementalLoadSettings.IncrementalLoadType,
                                                                                              pipelineSettingSummary, warehouseCommandExecutor, repository, cancellationToken);
            
            // Collects database objects created while materializing so the finally block can drop
            // them; only the incremental branch passes it on.
            MaterializeContext materializeContext = new MaterializeContext();
            try
            {
                // Switch dispatches on the retrieved timestamp: the first lambda gets an invalid
                // timestamp with its full-load reason, the second a valid one. An exception thrown
                // inside either lambda still passes through the finally block.
                WarehousePipelineTimestampExtensions.Switch(
                    repository.RetrieveTimestamp(routingTable, cancellationToken),
                    invalidPipelineTimestamp =>
                    {
                        // The full-load branch builds its source query here, from the pipeline
                        // schema's key, tracked and compensating columns, before handing it to the
                        // full-load method.
                        ChangeTrackingColumns changeTrackingColumn = GetChangeTrackingColumns(pipeline, pipeline.Schema);
                        var (sourceQuery, sourceQuerySchema) = ChangeTracking.GenerateSourceQuery(pipeline, sourceTable, changeTrackingColumn, modelProcessOptions);
                        MaterializeChangesWithFullLoad(pipeline, pipelineSettingSummary, warehouseCommandExecutor, sourceQuery, sourceQuerySchema, timestamp, materializeInfo, invalidPipelineTimestamp.FullLoadReason, logger, cancellationToken);
                    },
                    validPipelineTimestamp =>
                    {
                        MaterializeChangesWithIncrementalLoad(pipeline, pipelineSettingSummary, warehouseCommandExecutor, sourceTable, materializeContext, timestamp, validPipelineTimestamp, processIncrementalLoadSettings, materializeInfo, modelProcessOptions, logger, cancellationToken);
                    });
            }
            finally
            {
                // Cleanup uses CancellationToken.None so dropping the collected objects is not cut
                // short when the run itself was cancelled.
                materializeContext.DatabaseObjects.ForEach(o => warehouseCommandExecutor.DropDatabaseObject(o, CancellationToken.None));
            }
        }

        /// <summary>
        /// Rebuilds the whole change-tracking table from sourceQuery. Afterwards both the last
        /// full-load time and the last process time are set to timestamp. The incremental-load
        /// timestamp is then written with AddAndUpdate, whatever load type is configured.
        /// </summary>
        private void MaterializeChangesWithFullLoad(IPipeline pipeline, PipelineSettingSummary pipelineSettingSummary, IWarehouseCommandExecutor executor, QSelect sourceQuery, WarehouseTableSchema sourceQuerySchema, WarehouseTimeStamp timestamp, MaterializeResultInfo materializeInfo, IFullLoadReason fullLoadReason, ILogger logger, CancellationToken cancellationToken)
        {
            // Regenerated from the pipeline here rather than passed in from Materialize.
            ChangeTrackingTableId routingTable = _tableIdGenerator.CreateChangeTrackingTableId(pipeline);
            // Columns are split by IsKey in source order, then the three revision columns are
            // appended; e.g. a source with Id (key), Name and Price gives keys [Id], values [Name,
            // Price], plus revision id, start and end.
            HistoryTableSchema targetTableSchema = new HistoryTableSchema(sourceQuerySchema.Columns.Where(c => c.IsKey).ToArray(),
                                                                          sourceQuerySchema.Columns.Where(c => !c.IsKey).ToArray(),
                                                                          new WarehouseTableColumn("Pelvazo_RevisionId", ChangeTracking.RevisionIdDataType, null),
                                                                          new WarehouseTableColumn("Pelvazo_RevisionStart", ChangeTracking.RevisionDateDataType, null),
                                                                          new WarehouseTableColumn("Pelvazo_RevisionEnd", ChangeTracking.RevisionDateDataType, null));

            // Records that a full load ran and why, for the caller's result summary.
            materializeInfo.IncrementalLoad = false;
            materializeInfo.FullLoadReason = fullLoadReason;
            logger.Debug("Delta table full load: {FullLoadReason}", fullLoadReason.ReasonText);
            executor.MaterializeChangeTrackingFull(routingTable, targetTableSchema, sourceQuery, timestamp, logger, cancellationToken);

            IWarehouseTableMigrationHistoryRepository migrationHistoryRepository = _warehouseTableMigrationHistoryRepositoryFactory.CreateRepository(executor);
            // Both times are set here, while the incremental branch moves only the last process
            // time, so the full-load time keeps marking the latest rebuild.
            migrationHistoryRepository.SetLastFullLoadProcessTime(timestamp, routingTable);
            migrationHistoryRepository.SetLastProcessTime(timestamp, routingTable);
            
            TimestampIncrementalLoadTimestampRepositoryUpdater updater = new TimestampIncrementalLoadTimestampRepositoryUpdater();
            updater.UpdateRepository(routingTable, CreateWarehouseIncrementalLoadTimestampRepository(executor), pipelineSettingSummary, IncrementalLoadTimestampType.AddAndUpdate, timestamp);
        }

        /// <summary>
        /// Materialize to target table with incremental load method.
        /// </summary>
        /// <param name="pipeline">Pipeline(Source).</param>
        /// <param name="pipelineSettingSummary">Setting summary</param>
        /// <param name="sourceTable">Source table for incremental load.</param>
        /// <param name="timestamp">Current process info</param>
        /// <param name="validPipelineTimestamp">Last process info</param>
        /// <param name="processIncrementalLoadSettings">Definition for incremental load</param>
        /// <param name="materializeInfo">Summary for process</param>
        /// <param name="logger">Logger for log</param>
        /// <param name="cancellationToken">Token to cancel job</param>
        private void MaterializeChangesWithIncrementalLoad(IPipeline pipeline, PipelineSettingSummary pipelineSettingSummary, IWarehouseCommandExecutor executor, ITableId sourceTable, IMaterializeContext materializeContext,
                                                           WarehouseTimeStamp timestamp, ValidWarehousePipelineTimestamp validPipelineTimestamp, ProcessIncrementalLoadSettings processIncrementalLoadSettings, MaterializeResultInfo materializeInfo, 
                                                           ModelProcessOptions modelProcessOptions, ILogger logger, CancellationToken cancellationToken)
        {
            materializeInfo.IncrementalLoad = true;
            logger.Debug("Delta table incremental load");
            // The same column set feeds both the source query and the temp-table materializer, so
            // the two agree on keys and tracked columns.
            ChangeTrackingColumns changeTrackingColumn = GetChangeTrackingColumns(pipeline, pipeline.Schema);

            var (sourceQuery, sourceQuerySchema) = ChangeTracking.GenerateSourceQuery(pipeline, sourceTable, changeTrackingColumn, modelProcessOptions);
            // Gives the source query the fixed alias ChangeTrackingRows for the statement it is
            // embedded in when the temp table is filled.
            sourceQuery.ExplicitAlias = "ChangeTrackingRows";
            // An incremental update needs at least one key column. The check runs before any temp
            // table is created, and the throw still passes through Materialize's finally block.
            if (sourceQuerySchema.KeyColumns().None())
            {
                throw new InvalidOperationException("Must have at least one key column");
            }
            
            // The temp table is scoped to the database of the pipeline's derived name.
            WarehouseIncrementalLoadTempTable view = new WarehouseIncrementalLoadTempTable((string)pipeline.DerivedPipelineName.Database);
            // Fills the temp table from the source query given the last valid timestamp and
            // registers created objects in materializeContext for later dropping. It returns the
            // number of candidate rows, reported as IncrementalCandidateRows.
            long incrementalCandidateRows = _timestampFilteredTempTableMaterializer.MaterializeToTempTableForChangeTracking(pipeline, executor, view, sourceQuery,
                                                                              sourceQuerySchema, validPipelineTimestamp, materializeContext, processIncrementalLoadSettings, _pipelineParametersProvider,
                                                                              changeTrackingColumn, logger, cancellationToken);
            materializeInfo.IncrementalCandidateRows = incrementalCandidateRows;
            ChangeTrackingTableId routingTable = _tableIdGenerator.CreateChangeTrackingTableId(pipeline);
            
            // Same history-table layout as the full load, so both branches write a table of
            // identical shape.
            HistoryTableSchema targetTableSchema = new HistoryTableSchema(sourceQuerySchema.Columns.Where(c => c.IsKey).ToArray(),
                                                                          sourceQuerySchema.Columns.Where(c => !c.IsKey).ToArray(),
                                                                          new WarehouseTableColumn("Pelvazo_RevisionId", ChangeTracking.RevisionIdDataType, null),
                                                                          new WarehouseTableColumn("Pelvazo_RevisionStart", ChangeTracking.RevisionDateDataType, null),
                                                                          new WarehouseTableColumn("Pelvazo_RevisionEnd", ChangeTracking.RevisionDateDataType, null));

            // Both incremental types run the same executor call; the type only decides whether the
            // returned count is reported as updated rows or as added rows. FullLoad is rejected
            // because this method is reached only after a valid timestamp chose the incremental
            // path.
            switch (processIncrementalLoadSettings.IncrementalLoadType)
            {
                case ProcessIncrementalLoadType.AddAndUpdate:
                    materializeInfo.IncrementalUpdatedRows = executor.MaterializeChangeTrackingUpdates(routingTable, targetTableSchema, view, timestamp, logger, cancellationToken);
                    break;
                case ProcessIncrementalLoadType.AddOnly:
                    materializeInfo.IncrementalAddedRows = executor.MaterializeChangeTrackingUpdates(routingTable, targetTableSchema, view, timestamp, logger, cancellationToken);
                    break;
                case ProcessIncrementalLoadType.FullLoad:
                    throw new InvalidOperationException();
                default:
                    throw new ArgumentOutOfRangeException(nameof(processIncrementalLoadSettings.IncrementalLoadType));
            }

            var migrationHistoryRepository = _warehouseTableMigrationHistoryRepositoryFactory.CreateRepository(executor);
            // Only the last process time moves; the last full-load time stays at the previous
            // rebuild.
            migrationHistoryRepository.SetLastProcessTime(timestamp, routingTable);
            
            TimestampIncrementalLoadTimestampRepositoryUpdater updater = new TimestampIncrementalLoadTimestampRepositoryUpdater();
            // The stored timestamp type follows the configured load type; e.g. AddOnly stores
            // AddOnly and AddAndUpdate stores AddAndUpdate, as mapped by GetIncrementalLoadType.
            updater.UpdateRepository(routingTable, CreateWarehouseIncrementalLoadTimestampRepository(executor), pipelineSettingSummary, GetIncrementalLoadType(processIncrementalLoadSettings), timestamp);
        }

        /// <summary>
        /// Combines the pipeline's warehouse key columns with the schema's tracked and compensating
        /// columns; both branches build their source query from this set.
        /// </summary>
        private static ChangeTrackingColumns GetChangeTrackingColumns(IPipeline pipeline, IPipelineTableSchema pipelineSchema)
        {
            return new ChangeTrackingColumns(pipeline.WarehouseKeyColumns(pipelineSchema), 
                                             ChangeTracking.GetTrackedColumns(pipelineSchema), 
                                             ChangeTracking.GetCompensatingColumns(pipeline, pipelineSchema));
        }
        
        /// <summary>
        /// Maps the process load type to the timestamp type stored after a run. AddAndUpdate and
        /// FullLoad both become AddAndUpdate, AddOnly stays AddOnly, and any other value throws
        /// with its name as the message.
        /// </summary>
        private static IncrementalLoadTimestampType GetIncrementalLoadType(ProcessIncrementalLoadSettings processIncrementalLoadSettings)
        {
            switch (processIncrementalLoadSettings.IncrementalLoadType)
            {
                case ProcessIncrementalLoadType.AddAndUpdate:
                    return IncrementalLoadTimestampType.AddAndUpdate;
                case ProcessIncrementalLoadType.FullLoad:
                    return IncrementalLoadTimestampType.AddAndUpdate;
                case ProcessIncrementalLoadType.AddOnly:
                    return IncrementalLoadTimestampType.AddOnly;
                default:
                    throw new InvalidOperationException(processIncrementalLoadSettings.IncrementalLoadType.ToString());
            }
        }
        
        /// <summary>
        /// Each call asks the factory for a repository bound to the given executor; Materialize and
        /// both branches each create their own instead of sharing one.
        /// </summary>
        private IWarehouseIncrementalLoadTimestampRepository CreateWarehouseIncrementalLoadTimestampRepository(IWarehouseCommandExecutor executor)
        {
            return _timestampRepositoryFactory.CreateRepository(executor);
        }
        
        /// <summary>
        /// Injected once through the constructor and never reassigned, so the instance carries no
        /// state between runs.
        /// </summary>
        private readonly IProcessTableIdGenerator _tableIdGenerator;
        private readonly IWarehouseIncrementalLoadTimestampRepositoryFactory _timestampRepositoryFactory;
        private readonly INonMaterializingPipelineFinalizer _pipelineViewFinalizer;
        private readonly IWarehouseIncrementalLoadTimestampClearer _warehouseIncrementalLoadTimestampClearer;
        private readonly IWarehouseTableMigrationHistoryRepositoryFactory _warehouseTableMigrationHistoryRepositoryFactory;
        private readonly ITimestampFilteredTempTableMaterializer _timestampFilteredTempTableMaterializer;
        private readonly IPipelineWarehouseTableIds _pipelineWarehouseTableIds;
        private readonly IPipelineParametersProvider _pipelineParametersProvider;
    }
}
