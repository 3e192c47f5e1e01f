/*
 * Mutable state for a Byo Azure SQL warehouse server: connection info, bulk copy batch size, and
 * the settings summary from its last connection test.
 */
using ObmeDor.Core.Actions;
using ObmeDor.Warehouse.AzureSql;

namespace ObmeDor.UI.ModelServers
{
    public interface IByoAzureSqlWarehouseServerState : IWarehouseServerState
    {
        AzureSqlServerConnectionInfo ConnectionInfo { get; set; }
        
        int BulkCopyBatchSize { get; set; }

        AzureSqlServerConnectionSettingSummary LastWarehouseTestConnectionSettingsSummary { get; set;}
    }
}
