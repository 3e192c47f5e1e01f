/*
 * Internal factory that builds the table and view preview state managers, each bound to the given
 * warehouse command executor.
 */
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.IncrementalLoad
{
    internal interface IWarehousePreviewStateManagerFactory
    {
        IWarehouseTablePreviewStateManager CreateWarehouseTablePreviewStateManager(IWarehouseCommandExecutor executor);
        IWarehouseViewPreviewStateManager CreateWarehouseViewPreviewStateManager(IWarehouseCommandExecutor executor);
    }
}
