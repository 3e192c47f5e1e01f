/*
 * Declares building an initialize warehouse job from a read-only model and a warehouse operation
 * context.
 */
using ObmeDor.Core.DomainModel;

namespace ObmeDor.UI.Helper.Warehouse;

public interface IInitializeWarehouseJobFactory {
    IInitializeWarehouseJob CreateInitializeWarehouseJob(IReadOnlyModel model, IWarehouseOperationContext warehouseOperationContext);
}
