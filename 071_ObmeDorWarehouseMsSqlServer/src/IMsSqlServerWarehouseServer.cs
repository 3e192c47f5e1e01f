/*
 * Groups server-level warehouse operations: a cancellable connection test, a creation test with a
 * bulk-copy batch size, and building a connection provider for an owner. It also exposes the
 * generator for query SQL.
 */
using System.Threading;
using ObmeDor.Core.Actions;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;

namespace ObmeDor.Warehouse.MsSqlServer
{
    public interface IMsSqlServerWarehouseServer
    {
        ActionResult TestWarehouseConnection(
            MsSqlServerServerConnectionInfo connectionInfo,
            CancellationToken cancellationToken);

        ActionResult TestWarehouseCreation(
            MsSqlServerServerConnectionInfo connectionInfo,
            int bulkCopyBatchSize);

        IWarehouseConnectionProvider CreateWarehouseConnectionProvider(
            MsSqlServerServerConnectionInfo connectionInfo,
            IReadOnlyDatabaseOwner owner,
            int bulkCopyBatchSize);

        IQuerySqlGenerator SqlGenerator { get; }
    }
}
