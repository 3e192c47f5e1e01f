/*
 * Configured SQL Server warehouse server that exposes its connection info and bulk copy batch
 * size.
 */
using ObmeDor.Core.Relational;
using ObmeDor.Core.Warehouse;
using ObmeDor.Warehouse.MsSqlServer;

namespace ObmeDor.UI.ModelServers
{
    public interface IConfiguredMsSqlServerWarehouseServer : IConfiguredWarehouseServer, Core.Warehouse.IWarehouseServer
    {
        MsSqlServerServerConnectionInfo ConnectionInfo { get; }
        int BulkCopyBatchSize { get; }
    }
}
