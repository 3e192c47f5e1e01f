/*
 * Provisioned SQL Server warehouse server that exposes its provisioned connection info and bulk
 * copy batch size.
 */
using ObmeDor.Core.Relational;
using ObmeDor.Core.Warehouse;
using ObmeDor.Warehouse.MsSqlServer;

namespace ObmeDor.UI.ModelServers
{
    public interface IConfiguredProvisionedMsSqlServerWarehouseServer : IConfiguredWarehouseServer, Core.Warehouse.IWarehouseServer
    {
        MsSqlServerProvisionedServerConnectionInfo ConnectionInfo { get; }
        int BulkCopyBatchSize { get; }
    }
}
