using Pelvazo.Collections;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.ModelServers;
using ObmeDor.Core.Warehouse;
using ObmeDor.UI.Helper;

namespace ObmeDor.UI.ModelServers
{
    /// <summary>
    /// The connections of the model in scope (ModellerModule registers it per lifetime scope; no file held it): the
    /// cube and warehouse connection providers, and the model's configured server, which throws
    /// ModelServerNotFoundException when the model has none (as ModelCubeServerProvider does).
    /// </summary>
    public class ModelConnectionProvider : IModelConnectionProvider
    {
        private readonly IModelServerProvider modelServerProvider;

        public ModelConnectionProvider(ICubeConnectionProvider cubeConnectionProvider,
            IWarehouseConnectionProvider warehouseConnectionProvider, IModelServerProvider modelServerProvider)
        {
            CubeConnectionProvider = cubeConnectionProvider;
            WarehouseConnectionProvider = warehouseConnectionProvider;
            this.modelServerProvider = modelServerProvider;
        }

        public ICubeConnectionProvider CubeConnectionProvider { get; }

        public IWarehouseConnectionProvider WarehouseConnectionProvider { get; }

#pragma warning disable 618
        public ILegacyModelServer ModelServer => modelServerProvider.ModelServer
            .Or(() => throw new ModelServerNotFoundException());
#pragma warning restore 618
    }
}
