/*
 * Declares creating a stale-preview lookup bound to one warehouse operation context.
 */
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.DomainModel.Preview
{
    internal interface IWarehousePreviewStateLookupFactory
    {
        IWarehousePreviewStateLookup Create(IWarehouseOperationContext warehouseOperationContext);
    }
}
