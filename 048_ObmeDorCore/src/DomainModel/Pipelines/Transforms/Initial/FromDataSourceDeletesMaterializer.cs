/*
 * Copies a stream of source delete rows into a temporary table whose id is derived from the target
 * table, then runs the executor's DeleteMatchingKeys against the target using that temporary table
 * and the deletes schema. The delete count is both stored on the info object and returned. The
 * temporary table is created before the copy and dropped in a finally block, so it is removed
 * after success, failure or cancellation.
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
    [SingleInstance(As = [typeof(IFromDataSourceDeletesMaterializer)])]
    public class FromDataSourceDeletesMaterializer : IFromDataSourceDeletesMaterializer
    {
        public FromDataSourceDeletesMaterializer(IFullLoadFromSourceMaterializer fullLoadFromSourceMaterializer)
        {
            _fullLoadFromSourceMaterializer = fullLoadFromSourceMaterializer;
        }

        public long Materialize(
            IWarehouseTableSchema deletesSchema,
            MaterializeSourceInfo materializeSourceInfo,
            IWarehouseCommandExecutor executor,
            ITableId tableId,
            IStreamDataTable dataTable,
            ILogger logger,
            CancellationToken cancellationToken)
        {
            var deletesTableId = new SourceDeletesTempTable(tableId);

            try
            {
                executor.CreateOrRecreateTable(deletesTableId, deletesSchema, logger, cancellationToken);

                // Null is passed as the first argument here, while the incremental loaders pass
                // their info object, so no info object receives details of this copy.
                var rowsMaterialized = _fullLoadFromSourceMaterializer.Materialize(
                    null,
                    executor,
                    deletesTableId,
                    dataTable,
                    logger,
                    cancellationToken);

                logger.Debug("Source deletes: Rows copied to temp table: {RowsMaterialized}", rowsMaterialized);

                var rowsDeleted = executor.DeleteMatchingKeys(
                    tableId,
                    deletesTableId,
                    deletesSchema,
                    logger,
                    cancellationToken);

                logger.Debug("Source deletes: Rows deleted: {RowsDeleted}", rowsDeleted);
                // The count is stored on the shared info object as well as returned, so callers
                // may read it from either place.
                materializeSourceInfo.RowsDeleted = rowsDeleted;

                return rowsDeleted;
            }
            finally
            {
                // CancellationToken.None keeps the drop from being cancelled by the caller's
                // token, which may already be cancelled when this block runs.
                executor.DropTable(deletesTableId, CancellationToken.None);
            }
        }

        /// <summary>
        /// Injected once; the class is registered as a single instance.
        /// </summary>
        private IFullLoadFromSourceMaterializer _fullLoadFromSourceMaterializer;
    }
}
