/*
 * Builds a configured model server by pairing a configured cube server with a configured warehouse
 * server. Each is made by its own factory from the matching part of the stored model server state,
 * using the same organization id.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Core.Security;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.ModelServers;

[SingleInstance(As = new[] { typeof(IConfiguredModelServerFactory) })]
public class ConfiguredModelServerFactory : IConfiguredModelServerFactory
{
    private readonly IConfiguredCubeServerFactory _cubeServerFactory;
    private readonly IConfiguredWarehouseServerFactory _warehouseServerFactory;

    public ConfiguredModelServerFactory(IConfiguredCubeServerFactory cubeServerFactory, IConfiguredWarehouseServerFactory warehouseServerFactory)
    {
        _cubeServerFactory = cubeServerFactory;
        _warehouseServerFactory = warehouseServerFactory;
    }

    public IConfiguredModelServer Create(ModellerResource<IModelServer> modelServer)
    {
        // A resource with no organization falls back to OrganizationId.Empty, which is then passed
        // to both factories.
        return Create(modelServer.Data, modelServer.Organization?.TypedId ?? OrganizationId.Empty);
    }

    public IConfiguredModelServer Create(IModelServerState modelServerData, OrganizationId organizationId)
    {
        return new ConfiguredModelServer(_cubeServerFactory.Create(modelServerData.Cube, organizationId), 
            _warehouseServerFactory.Create(modelServerData.Warehouse, organizationId));
    }
}
