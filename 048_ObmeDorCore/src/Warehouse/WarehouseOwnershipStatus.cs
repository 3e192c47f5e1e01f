/*
 * Three-valued result of IWarehouseCommandExecutor.GetWarehouseOwnershipStatus for the executor's
 * warehouse.
 */
namespace ObmeDor.Core.Warehouse
{
    public enum WarehouseOwnershipStatus
    {
        HasExternalData,
        Occupied,
        CanOwn,
    }
}
