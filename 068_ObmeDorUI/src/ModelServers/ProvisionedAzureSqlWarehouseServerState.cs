/*
 * Holds the settings of a provisioned Azure SQL warehouse. No connection data is stored here; only
 * the bulk copy batch size can be set, and it defaults to 20_000.
 */
using ObmeDor.Core.Actions;
using ObmeDor.Core.ModelServers;

namespace ObmeDor.UI.ModelServers
{
    internal partial class ProvisionedAzureSqlWarehouseServerState : IProvisionedAzureSqlWarehouseServerState
    {
        /// <summary>
        /// Chains to the sized constructor with the default of 20_000.
        /// </summary>
        public ProvisionedAzureSqlWarehouseServerState()
            : this(20_000)
        {
        }

        // The batch size its converter and ConfiguredWarehouseServerFactory pass (the parameterless form chains here).
        public ProvisionedAzureSqlWarehouseServerState(int bulkCopyBatchSize)
        {
            BulkCopyBatchSize = bulkCopyBatchSize;
        }

        /// <summary>
        /// The body is empty, so calling it changes nothing.
        /// </summary>
        public void CleanSensitiveInfo()
        {
        }

        /// <summary>
        /// Stays null until someone sets it.
        /// </summary>
        public ActionResult LastKnownConnectionStatus { get; set; }

        public bool CountTotalSpaceByAllocatedSpace => true;

        public int BulkCopyBatchSize { get; set; }
    }
}
