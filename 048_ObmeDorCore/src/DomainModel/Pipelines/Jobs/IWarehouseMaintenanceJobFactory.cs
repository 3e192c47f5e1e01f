/*
 * Creates warehouse maintenance jobs; the boolean argument selects data reorganization.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Jobs;

public interface IWarehouseMaintenanceJobFactory
{
    IWarehouseMaintenanceJob CreateWarehouseMaintenanceJob(IWarehouseOperationContext warehouseOperationContext, bool reorganizeData);
}
