/*
 * Swaps a freshly built table into the place of the table currently recorded as published, for
 * several kinds of staging, incremental and warehouse tables. Each public overload binds three
 * delegates to one repository: how to read the published table id, how to record the new id, and
 * what stored data to carry from the old id to the new one. All of them then run the same generic
 * routine. That routine does nothing and returns false unless a published table is recorded,
 * differs from the new table under the executor's schema info, and still exists in the warehouse.
 */
using System;
using System.Threading;
using Serilog;
using ObmeDor.SqlGraph;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.DomainModel.Pipelines
{
    public class PublishedTableRenameWorker
    {
        /// <summary>
        /// Supplies schema info for the id comparison, checks table existence and performs the
        /// replace; shared by every overload.
        /// </summary>
        private readonly IWarehouseCommandExecutor _executor;

        public PublishedTableRenameWorker(IWarehouseCommandExecutor executor)
        {
            _executor = executor;
        }
        
        /// <summary>
        /// Preview staging tables: the published id is read from and written to the repository's
        /// preview staging table repository, and nothing extra is moved.
        /// </summary>
        public bool RenamePublishedTableIfRequired(ISourceMaterializedPreviewTableId tableId,
                                                   ITableRepository tableRepository, 
                                                   ILogger logger,
                                                   CancellationToken cancellationToken)
        {
            // Captured by both lambdas below, so the read and the write go through the same
            // repository instance.
            IDataSupplierPipelinePublishedStagingTableRepository publishedTableRepository = tableRepository.PreviewStagingTableRepository;
            return RenamePublishedTableIfRequired(tableId, 
                                                  ct => publishedTableRepository.RetrievePublishedTableId(ct),
                                                  t => publishedTableRepository.SetPublishedTableId(t),
                                                  (_, _) => { }, logger, cancellationToken);
        }

        /// <summary>
        /// Incremental load temp table for one pipeline and data supplier pair; the pair selects
        /// which stored id is read and written, and no stored data is moved.
        /// </summary>
        public bool RenamePublishedTableIfRequired(PipelineDataSupplierId pipelineDataSupplierId,
                                                   SourceIncrementalLoadTempTable tableId,
                                                   IPublishedStagingIncrementalTablesRepository tableRepository,
                                                   ILogger logger,
                                                   CancellationToken cancellationToken)
        {
            return RenamePublishedTableIfRequired(tableId, 
                                                  ct => tableRepository.RetrieveIncrementalLoadTableId(pipelineDataSupplierId, ct),
                                                  t => tableRepository.SetIncrementalLoadTableId(pipelineDataSupplierId, t), 
                                                  (_, _) => { }, logger, cancellationToken);
        }
        /// <summary>
        /// Same pattern for the deletes temp table, using the incremental deletes id slot of the
        /// same repository.
        /// </summary>
        public bool RenamePublishedTableIfRequired(PipelineDataSupplierId pipelineDataSupplierId,
                                                   SourceDeletesTempTable tableId,
                                                   IPublishedStagingIncrementalTablesRepository tableRepository,
                                                   ILogger logger,
                                                   CancellationToken cancellationToken)
        {
            return RenamePublishedTableIfRequired(tableId, 
                                                  ct => tableRepository.RetrieveIncrementalDeletesTableId(pipelineDataSupplierId, ct), 
                                                  t => tableRepository.SetIncrementalDeletesTableId(pipelineDataSupplierId, t), 
                                                  (_, _) => { }, logger, cancellationToken);
        }

        /// <summary>
        /// Published warehouse table of a pipeline; after a replace, the incremental load timestamp
        /// stored under the old table id is moved to the new table id.
        /// </summary>
        public bool RenamePublishedTableIfRequired(IPipeline pipeline,
                                                   IWarehouseTableId tableId,
                                                   IPipelinePublishedWarehouseTablesRepository publishedTableRepository,
                                                   IWarehouseIncrementalLoadTimestampRepository timestampRepository,
                                                   ILogger logger,
                                                   CancellationToken cancellationToken)
        {
            return RenamePublishedTableIfRequired(tableId, 
                                                  ct => publishedTableRepository.RetrievePublishedWarehouseTableId(pipeline.Id, ct),
                                                  t => publishedTableRepository.SetPublishedWarehouseTableId(pipeline.Id, t),
                                                  (existingPublishedTable, newTable) => timestampRepository.MoveTimestamp(existingPublishedTable, newTable), 
                                                  logger, cancellationToken);
        }

        /// <summary>
        /// Incremental keys table of a pipeline, keyed by pipeline id; nothing besides the id is
        /// moved.
        /// </summary>
        public bool RenamePublishedTableIfRequired(IPipeline pipeline,
                                                   WarehouseIncrementalLoadKeysTable tableId,
                                                   IPublishedWarehouseIncrementalTablesRepository publishedTableRepository,
                                                   ILogger logger, 
                                                   CancellationToken cancellationToken)
        {
            return RenamePublishedTableIfRequired(tableId, 
                                                  ct => publishedTableRepository.RetrieveIncrementalKeysTableId(pipeline.Id, ct), 
                                                  t => publishedTableRepository.SetPublishedIncrementalKeysTableId(pipeline.Id, t), 
                                                  (_, _) => { }, logger, cancellationToken);
        }

        /// <summary>
        /// Incremental load temp table of a pipeline; same repository as the keys overload but a
        /// different id slot.
        /// </summary>
        public bool RenamePublishedTableIfRequired(IPipeline pipeline,
                                                   WarehouseIncrementalLoadTempTable tableId,
                                                   IPublishedWarehouseIncrementalTablesRepository publishedTableRepository,
                                                   ILogger logger,
                                                   CancellationToken cancellationToken)
        {
            return RenamePublishedTableIfRequired(tableId, 
                                                  ct => publishedTableRepository.RetrieveIncrementalLoadTableId(pipeline.Id, ct),
                                                  t => publishedTableRepository.SetPublishedIncrementalLoadTableId(pipeline.Id, t),
                                                  (_, _) => { }, logger, cancellationToken);

        }

        /// <summary>
        /// Duplicates check temp table of a pipeline, again on the incremental tables repository
        /// with its own id slot.
        /// </summary>
        public bool RenamePublishedTableIfRequired(IPipeline pipeline,
                                                   WarehouseCheckDuplicatesTempTableId tableId,
                                                   IPublishedWarehouseIncrementalTablesRepository tableRepository,
                                                   ILogger logger,
                                                   CancellationToken cancellationToken)
        {
            return RenamePublishedTableIfRequired(tableId, 
                                                 ct => tableRepository.RetrieveDuplicatesTableId(pipeline.Id, ct), 
                                                 t => tableRepository.SetPublishedDuplicatesTableId(pipeline.Id, t), 
                                                 (_,_)=>{}, logger, cancellationToken);
        }

        /// <summary>
        /// Materialized source table; after a replace, the table summary held by the source load
        /// repository is moved from the old table id to the new one.
        /// </summary>
        public bool RenamePublishedTableIfRequired(ISourceMaterializedTableId tableId,
                                                   IDataSupplierPipelinePublishedStagingTableRepository publishedTableRepository,
                                                   ISourceLoadRepository repository,
                                                   ILogger logger,
                                                   CancellationToken cancellationToken)
        {
            return RenamePublishedTableIfRequired(tableId, 
                                                  ct => publishedTableRepository.RetrievePublishedTableId(ct),
                                                  t => publishedTableRepository.SetPublishedTableId(t),
                                                  (existingPublishedTable, newTable) => repository.MoveTableSummary(existingPublishedTable, newTable), 
                                                  logger, cancellationToken);
        }


        /// <summary>
        /// moveStoredTimestamp receives the old published id and the new id; most overloads pass a
        /// no-op, while the warehouse table and materialized table overloads use it to carry a
        /// timestamp or summary across.
        /// </summary>
        private bool RenamePublishedTableIfRequired<TTableId>(
            TTableId tableId,
            Func<CancellationToken, NamedTableId> getPublishedTableId,
            Action<TTableId> updatePublishedTableId,
            Action<NamedTableId, TTableId> moveStoredTimestamp,
            ILogger logger,
            CancellationToken cancellationToken)
        where TTableId : ITableId
        {

            NamedTableId existingPublishedTable = getPublishedTableId(cancellationToken);

            // Nothing has been published yet for this slot, so there is nothing to replace and the
            // caller gets false.
            if (existingPublishedTable is null)
            {
                return false;
            }
            
            // Both conditions must hold: if the recorded table already is the new table, or it no
            // longer exists in the warehouse, the routine returns false and leaves the record and
            // stored data untouched. Example: recorded table T1, new table T2, T1 present, so T1
            // is replaced and the record moves to T2.
            if (!existingPublishedTable.EqualsTableId(tableId, _executor.SchemaInfo)
                && _executor.TableExists(existingPublishedTable, cancellationToken))
            {
                // The replace runs before the record is updated, so if ReplaceTable throws, the
                // repository still points at the old published table.
                _executor.ReplaceTable(tableId, existingPublishedTable, logger);
                updatePublishedTableId(tableId);

                // Runs after the record update but still uses the captured old id as the source,
                // since the stored data is keyed by it.
                moveStoredTimestamp(existingPublishedTable, tableId);
                // true tells the caller that a replace actually happened.
                return true;
            }
            return false;
        }
    }
}
