/*
 * Warehouse server configured by SAzureSqlConnectionInfo. It also keeps the last known connection
 * status, the last test settings summary and a bulk copy batch size.
 */
namespace ObmeDor.SerializationModel
{
    public class SByoAzureSqlWarehouseServer : SWarehouseServer
    {
        public SActionResult? LastKnownConnectionStatus { get; set; }
        public SAzureSqlConnectionSettingsSummary? LastTestConnectionSettingsSummary { get; set; }
        public SAzureSqlConnectionInfo? ConnectionInfo { get; set; }
        public int BulkCopyBatchSize { get; set; }
    }
}
