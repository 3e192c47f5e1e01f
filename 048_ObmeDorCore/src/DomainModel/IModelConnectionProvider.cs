using ObmeDor.Core.Analytics;
using ObmeDor.Core.ModelServers;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.DomainModel
{
    public interface IModelConnectionProvider
    {
        /// <summary>
        /// Brings together the cube, warehouse and model server connections for a model.
        /// </summary>
        ICubeConnectionProvider CubeConnectionProvider { get; } 
        IWarehouseConnectionProvider WarehouseConnectionProvider { get; }
        ILegacyModelServer ModelServer { get; }
    }
}
