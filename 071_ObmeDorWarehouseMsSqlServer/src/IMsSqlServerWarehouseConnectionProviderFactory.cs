/*
 * Builds a warehouse connection provider for a database owner from MsSqlServer warehouse
 * connection details.
 */
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Warehouse.MsSqlServer;

public interface IMsSqlServerWarehouseConnectionProviderFactory
{
    IWarehouseConnectionProvider Create(IReadOnlyDatabaseOwner owner,
        MsSqlServerWarehouseConnectionInfo warehouseConnectionInfo);
}
