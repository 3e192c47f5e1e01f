/*
 * Warehouse state for provisioned SQL Server, adding a settable bulk-copy batch size.
 */
namespace ObmeDor.UI.ModelServers
{
    public interface IProvisionedMsSqlServerWarehouseServerState : IWarehouseServerState
    {
        int BulkCopyBatchSize { get; set; }
    }
}
