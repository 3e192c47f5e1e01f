/*
 * Pairs the database connection details with a bulk copy batch size. The connection details are
 * fixed at construction, but the batch size can be changed afterwards.
 */
namespace ObmeDor.Warehouse.MsSqlServer
{
    public class MsSqlServerWarehouseConnectionInfo
    {
        public MsSqlServerWarehouseConnectionInfo(MsSqlServerConnectionInfo connectionInfo, int bulkCopyBatchSize)
        {
            DatabaseConnectionInfo = connectionInfo;
            BulkCopyBatchSize = bulkCopyBatchSize;
        }

        public MsSqlServerConnectionInfo DatabaseConnectionInfo { get; }

        public int BulkCopyBatchSize { get; set; }
    }
}
