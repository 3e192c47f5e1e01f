/*
 * Creates warehouse command executors for one model by looking up the current warehouse each time
 * an executor is needed.
 */
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.UI.ModelServers
{
    public class ModelWarehouseConnectionProvider : IWarehouseConnectionProvider
    {
        private readonly IReadOnlyDatabaseOwner model;
        private readonly IWarehouseServerProvider warehouseServerProvider;

        public ModelWarehouseConnectionProvider(IReadOnlyDatabaseOwner model, IWarehouseServerProvider warehouseServerProvider)
        {
            this.model = model;
            this.warehouseServerProvider = warehouseServerProvider;
        }

        public IWarehouseCommandExecutor CreateCommandExecutor()
        {
            // Warehouse is read again on every call, so a warehouse swapped in the provider is
            // used the next time an executor is created.
            return warehouseServerProvider.Warehouse.CreateWarehouseConnectionProvider(model).CreateCommandExecutor();
        }
    }
}
