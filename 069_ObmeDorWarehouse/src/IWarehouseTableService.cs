/*
 * Creates, alters, drops and checks warehouse tables identified by ITableId. Creating and altering
 * take a WarehouseTableSchema plus a logger and a cancellation token. Dropping and the existence
 * check take only the table id and a cancellation token.
 */
namespace ObmeDor.Warehouse
{
    using System.Threading;
    using Serilog;
    using ObmeDor.Core.Relational;
    using ObmeDor.SqlGraph;

    public interface IWarehouseTableService
    {
        void CreateTable(ITableId tableName,
                         WarehouseTableSchema tableSchema,
                         ILogger logger,
                         CancellationToken cancellationToken);

        /// <summary>
        /// The caller passes both the target schema and the existing one, so this method does not
        /// have to look up the current schema itself.
        /// </summary>
        void AlterTable(ITableId tableId,
                        WarehouseTableSchema tableSchema,
                        WarehouseTableSchema existingSchema,
                        ILogger logger,
                        CancellationToken cancellationToken);

        void DropTable(ITableId table, CancellationToken cancellationToken);

        bool TableExists(ITableId table, CancellationToken cancellationToken);
    }
}
