/*
 * Mutable state for a user-configured MS SQL Server warehouse: connection info, bulk-copy batch
 * size, and the result and settings summary of the most recent connection test. The four-argument
 * constructor restores a previously tested state. It chains to the two-argument one and then sets
 * the two test fields, which otherwise stay null.
 */
using ObmeDor.Warehouse.MsSqlServer;
using ObmeDor.Core.Actions;
using GarmeFen.Core;

namespace ObmeDor.UI.ModelServers
{
    public partial class MsSqlServerWarehouseServerState : IMsSqlServerWarehouseServerState
    {
        /// <summary>
        /// A state not tested yet: connection info and bulk-copy batch size only.
        /// </summary>
        public MsSqlServerWarehouseServerState(MsSqlServerServerConnectionInfo connectionInfo, int bulkCopyBatchSize)
        {
            ConnectionInfo = connectionInfo;
            BulkCopyBatchSize = bulkCopyBatchSize;
        }

        public MsSqlServerWarehouseServerState(MsSqlServerServerConnectionInfo connectionInfo, ActionResult lastKnownConnectionStatus, 
            MsSqlServerServerConnectionSettingSummary lastKnownConnectionSettingSummary, int bulkCopyBatchSize)
            : this(connectionInfo, bulkCopyBatchSize)
        {
            LastKnownConnectionStatus = lastKnownConnectionStatus;
            LastWarehouseTestConnectionSettingsSummary = lastKnownConnectionSettingSummary;
        }

        public int BulkCopyBatchSize { get; set; }

        public void CleanSensitiveInfo()
        {
            // The with-expression replaces ConnectionInfo with a copy whose Password is empty and
            // whose other fields are unchanged. The stored settings summary is left untouched.
            ConnectionInfo = ConnectionInfo with {Password = string.Empty};
        }

        public ActionResult LastKnownConnectionStatus { get; set; }
        public bool CountTotalSpaceByAllocatedSpace => false;
        public MsSqlServerServerConnectionInfo ConnectionInfo { get; set; }
        public MsSqlServerServerConnectionSettingSummary LastWarehouseTestConnectionSettingsSummary { get; set; }
    }
}
