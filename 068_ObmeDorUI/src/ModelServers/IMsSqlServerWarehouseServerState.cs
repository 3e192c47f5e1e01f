/*
 * Warehouse state for a SQL Server connection, adding settable connection info, last tested
 * settings summary and bulk-copy batch size.
 */
using ObmeDor.Warehouse.MsSqlServer;

namespace ObmeDor.UI.ModelServers
{
    public interface IMsSqlServerWarehouseServerState : IWarehouseServerState
    {
        MsSqlServerServerConnectionInfo ConnectionInfo { get; set; }
        MsSqlServerServerConnectionSettingSummary LastWarehouseTestConnectionSettingsSummary { get; set; }
        int BulkCopyBatchSize { get; set; }
    }
}
