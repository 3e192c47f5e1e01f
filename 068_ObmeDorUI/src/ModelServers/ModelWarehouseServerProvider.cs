/*
 * Resolves the configured warehouse server from whatever model server the provider currently
 * holds, and throws ModelServerNotFoundException when it holds none. The lookup runs again on each
 * read of Warehouse.
 */
using Pelvazo.Collections;
using ObmeDor.UI.Helper;

namespace ObmeDor.UI.ModelServers
{
#pragma warning disable 618
    internal class ModelWarehouseServerProvider : IWarehouseServerProvider
    {
        public ModelWarehouseServerProvider(IModelServerProvider modelServerProvider)
        {
            _modelServerProvider = modelServerProvider;
        }

        public IConfiguredWarehouseServer Warehouse => _modelServerProvider.ModelServer
            .Select(m => m.Warehouse)
            .Or(() => throw new ModelServerNotFoundException());

        private IModelServerProvider _modelServerProvider;
    }
#pragma warning restore 618
}
