namespace ObmeDor.Warehouse.AzureSql;

using ObmeDor.Core.DomainModel;
using ObmeDor.Core.Warehouse;

/// <summary>
/// Makes the connection provider of one owner's warehouse on an Azure SQL server.
/// </summary>
public interface IAzureSqlWarehouseConnectionProviderFactory
{
    IWarehouseConnectionProvider Create(IReadOnlyDatabaseOwner owner, AzureSqlWarehouseConnectionInfo warehouseConnectionInfo);
}
