/*
 * Declares building an initialization result from an initialize warehouse job.
 */
using ObmeDor.UI.Helper.Warehouse;

namespace ObmeDor.UI.Helper;

public interface IWarehouseInitializationResultFactory {
    IWarehouseInitializationResult CreateResult(IInitializeWarehouseJob job);
}
