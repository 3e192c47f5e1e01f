using ObmeDor.Core.Actions;

namespace ObmeDor.UI.ModelServers;

internal partial class ProvisionedMsSqlServerWarehouseServerState : IProvisionedMsSqlServerWarehouseServerState
{
    /// <summary>
    /// Defaults to 20000.
    /// </summary>
    public ProvisionedMsSqlServerWarehouseServerState(): this(20000)
    {
    }

    // The batch size its converter and ConfiguredWarehouseServerFactory pass (the parameterless form chains here).
    public ProvisionedMsSqlServerWarehouseServerState(int bulkCopyBatchSize)
    {
        BulkCopyBatchSize = bulkCopyBatchSize;
    }

    /// <summary>
    /// Holds no password, so there is nothing to clear.
    /// </summary>
    public void CleanSensitiveInfo()
    {
        //Non-Issue
    }

    public ActionResult LastKnownConnectionStatus { get; set; }

    /// <summary>
    /// Always false for provisioned warehouse servers.
    /// </summary>
    public bool CountTotalSpaceByAllocatedSpace => false;
    public int BulkCopyBatchSize { get; set; }
}
