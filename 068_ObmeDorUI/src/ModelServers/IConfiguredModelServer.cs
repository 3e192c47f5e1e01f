/*
 * A model server with configured cube and warehouse parts. Cube and Warehouse are redeclared with
 * new and marked nullable, so a model server can lack either part.
 */
using JetBrains.Annotations;
using ObmeDor.Core.DomainModel.Validation.Model;
using ObmeDor.Core.ModelServers;

namespace ObmeDor.UI.ModelServers
{
    public interface IConfiguredModelServer : ILegacyModelServer, ICubeServerProvider, IWarehouseServerProvider
    {
        [CanBeNull]
        new IConfiguredCubeServer Cube { get; }
        
        [CanBeNull]
        new IConfiguredWarehouseServer Warehouse { get; }

        IModelNameCheckerFactory NameCheckerFactory { get; }
    }
}
