/*
 * Creates a new WarehouseMaintenanceJob on each call from the given context and reorganize flag.
 * The factory is registered as a single instance under IWarehouseMaintenanceJobFactory and holds
 * no state of its own.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.DomainModel.Pipelines.Jobs
{

    [SingleInstance(As = new[] { typeof(IWarehouseMaintenanceJobFactory) })]
    public class WarehouseMaintenanceJobFactory
        : IWarehouseMaintenanceJobFactory
    {
        public IWarehouseMaintenanceJob CreateWarehouseMaintenanceJob(
            IWarehouseOperationContext warehouseOperationContext,
            bool reorganizeData)
        {
            return new WarehouseMaintenanceJob(warehouseOperationContext, reorganizeData);
        }
    }

}
