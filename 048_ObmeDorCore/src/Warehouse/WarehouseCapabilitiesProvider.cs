/*
 * Exposes the warehouse capabilities of the model server, read through the connection provider on
 * every access rather than cached.
 */
using ObmeDor.Core.DomainModel;

namespace ObmeDor.Core.Warehouse
{
    public class WarehouseCapabilitiesProvider : IWarehouseCapabilitiesProvider
    {
        private readonly IModelConnectionProvider cps;

        public WarehouseCapabilitiesProvider(IModelConnectionProvider modelConnectionProvider)
        {
            cps = modelConnectionProvider;
        }

        public IWarehouseCapabilities WarehouseCapabilities
        {
            get
            {
                // Walks ModelServer and Warehouse on each get, so a replaced server is picked up.
                return cps.ModelServer.Warehouse.Capabilities;
            }
        }
    }
}
