/*
 * Holds the settable state of a bring-your-own Azure SQL warehouse server: its connection info,
 * its bulk-copy batch size, the outcome of the last connection test and a summary of the settings
 * that test ran against.
 */
using ObmeDor.Core.Actions;
using ObmeDor.Warehouse.AzureSql;

namespace ObmeDor.UI.ModelServers;

public partial class ByoAzureSqlWarehouseServerState
    : IByoAzureSqlWarehouseServerState
{
    /// <summary>
    /// A state not tested yet: connection info and bulk-copy batch size only (the form the
    /// constructor below, ModelServerController and NewOrganizationMicrosoftModelServerFactory call).
    /// </summary>
    public ByoAzureSqlWarehouseServerState(AzureSqlServerConnectionInfo azureSqlServerConnectionInfo, int bulkCopyBatchSize)
    {
        ConnectionInfo = azureSqlServerConnectionInfo;
        BulkCopyBatchSize = bulkCopyBatchSize;
    }

    /// <summary>
    /// Restores a state that was tested before. The chained constructor sets the connection info
    /// and batch size first, then this body fills in the last status and the settings summary.
    /// </summary>
    public ByoAzureSqlWarehouseServerState(
        AzureSqlServerConnectionInfo azureSqlServerConnectionInfo,
        ActionResult actionResult,
        AzureSqlServerConnectionSettingSummary azureSqlServerConnectionSettingSummary, int bulkCopyBatchSize)
        :this(azureSqlServerConnectionInfo, bulkCopyBatchSize)
    {
        LastKnownConnectionStatus = actionResult;
        LastWarehouseTestConnectionSettingsSummary = azureSqlServerConnectionSettingSummary;
    }

    public AzureSqlServerConnectionSettingSummary? LastWarehouseTestConnectionSettingsSummary
    {
        get;
        set;
    }
    public int BulkCopyBatchSize { get; set; }
    public AzureSqlServerConnectionInfo ConnectionInfo
    {
        get;
        set;
    } = null!;
    public ActionResult? LastKnownConnectionStatus
    {
        get;
        set;
    }
    public bool CountTotalSpaceByAllocatedSpace => false;

    public void CleanSensitiveInfo()
    {
        // Replaces the connection info with a copy whose password is empty; every other field of
        // the copy keeps its value.
        ConnectionInfo = ConnectionInfo with { Password = string.Empty };
    }
}
