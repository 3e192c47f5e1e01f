/*
 * Updates warehouse info for a model resource id and returns a bool; the call can be cancelled.
 */
namespace ObmeDor.UI.Processing;

public interface IModelWarehouseInfoUpdater
{
    bool UpdateWarehouseInfo(Guid modelResourceId, CancellationToken cancellationToken);
}
