/*
 * Gives upgraders both a warehouse command executor and a database query executor.
 */
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Warehouse.MsSqlServer.Upgraders;

public interface IWarehouseUpgraderContext
{
    IWarehouseCommandExecutor WarehouseCommandExecutor { get; }
    IDatabaseQueryExecutor DatabaseQueryExecutor { get; }
}
