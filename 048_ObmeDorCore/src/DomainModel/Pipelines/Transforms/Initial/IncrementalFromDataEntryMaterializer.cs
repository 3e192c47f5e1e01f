/*
 * Applies an incremental data-entry load in three steps that share one temporary table whose id is
 * derived from the target table. Changed rows are copied into it, merged into the target under the
 * given timestamp, and then passed to the executor's IncrementalDelete. The order matters because
 * the merge and the delete both take the temporary table as their input, so it must be filled
 * first. Results are written onto the info object, not returned. The temporary table is dropped in
 * a finally block with an uncancellable token, whatever happens in the earlier steps.
 */
using System.Threading;
using Autofac.AttributeExtensions;
using Serilog;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Relational.Data;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Initial
{
    [SingleInstance(As = [typeof(IIncrementalFromDataEntryMaterializer)])]
    public class IncrementalFromDataEntryMaterializer : IIncrementalFromDataEntryMaterializer
    {
        public IncrementalFromDataEntryMaterializer(IFullLoadFromSourceMaterializer fullLoadFromSourceMaterializer)
        {
            _fullLoadFromSourceMaterializer = fullLoadFromSourceMaterializer;
        }

        public void Materialize(
            ITableId tableId,
            IStreamDataTable dataTable,
            IWarehouseTableSchema stagingSchema,
            MaterializeDataEntryInfo materializeInfo,
            WarehouseTimeStamp timestamp,
            IWarehouseCommandExecutor executor,
            ILogger logger,
            CancellationToken cancellationToken)
        {
            // The id is derived from the target table id, so the merge and the delete below take
            // the same temporary table as input.
            var sourceTableId = new SourceIncrementalLoadTempTable(tableId);

            try
            {
                // The staging schema is used for the temporary table and is later passed to the
                // merge and the delete, so all three steps use the same column layout.
                executor.CreateOrRecreateTable(sourceTableId, stagingSchema, logger, cancellationToken);

                // Source the changed rows into a temporary staging table.
                var rowsMaterialized = _fullLoadFromSourceMaterializer.Materialize(
                    materializeInfo.MaterializeInfo,
                    executor,
                    sourceTableId,
                    dataTable,
                    logger,
                    cancellationToken);

                logger.Debug("Data entry incremental load: Rows copied to temp table: {RowsMaterialized}", rowsMaterialized);

                // The empty collection is passed for the parameter after the logger, so this call
                // supplies nothing for it.
                var mergeCount = executor.IncrementalMerge(
                    tableId,
                    sourceTableId,
                    stagingSchema,
                    timestamp,
                    logger,
                    [],
                    cancellationToken);

                logger.Debug("Data entry incremental load: Rows merged into staging: {RowsMerged}", mergeCount);
                // If the delete below throws, this merge count is still recorded on the info
                // object even though the whole call fails.
                materializeInfo.IncrementalMergedRows = mergeCount;

                // Delete all the rows in the staging table that should be deleted.
                var deleteCount = executor.IncrementalDelete(
                    tableId,
                    sourceTableId,
                    stagingSchema,
                    logger,
                    cancellationToken);

                logger.Debug("Data entry incremental load: Rows deleted from staging: {RowsDeleted}", deleteCount);
                materializeInfo.IncrementalDeletedRows = deleteCount;
            }
            finally
            {
                // Uses CancellationToken.None so the cleanup still runs when the caller's token
                // has been cancelled.
                executor.DropTable(sourceTableId, CancellationToken.None);
            }
        }

        private IFullLoadFromSourceMaterializer _fullLoadFromSourceMaterializer;
    }
}
