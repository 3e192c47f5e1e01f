/*
 * Provisioned Azure SQL warehouse server with connection info and bulk copy batch size.
 * GetPhysicalDatabaseName returns the physical name for a given database name.
 */
using ObmeDor.Core.Relational;
using ObmeDor.Core.Warehouse;
using ObmeDor.Warehouse.AzureSql;

namespace ObmeDor.UI.ModelServers
{
    public interface IConfiguredProvisionedAzureSqlWarehouseServer : IConfiguredWarehouseServer, Core.Warehouse.IWarehouseServer
    {
        IProvisionedAzureSqlServerConnectionInfo ConnectionInfo { get; }
        
        int BulkCopyBatchSize { get; }
        
        string GetPhysicalDatabaseName(string databaseName);
    }
}
