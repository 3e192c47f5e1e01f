/*
 * Checks that the model server factory builds the cube from the cube state and the warehouse from
 * the warehouse state plus the organization id. The result is a no-cube server with a provisioned
 * SQL Server warehouse. The provisioned connection info comes from a provider mock that answers
 * only for this organization id, and the warehouse must carry that exact instance.
 */
using System;
using GarmeFen.Core.Security;
using Moq;
using ObmeDor.UI.ModelServers;
using ObmeDor.Warehouse.AzureSql;
using ObmeDor.Warehouse.MsSqlServer;
using Xunit;

public class ConfiguredModelServerFactoryTests
{
    // A model server without a cube and with a provisioned SQL Server warehouse is configured as a no-cube
    // server whose warehouse connects to the server provisioned for the model's organization.
    [Fact]
    public void A_model_server_is_configured_from_its_cube_and_warehouse_states_for_its_organization()
    {
        var organizationId = new OrganizationId(Guid.NewGuid());
        var provisioned = new MsSqlServerProvisionedServerConnectionInfo("sql-prov01", "sql-prov01.example", "loader", "secret");
        var warehouseFactory = new ConfiguredWarehouseServerFactory(
            Mock.Of<IMsSqlServerWarehouseServer>(), Mock.Of<IAzureSqlWarehouseServer>(), Mock.Of<IMsSqlServerServerCommandExecutorFactory>(),
            Mock.Of<IProvisionedMsSqlServerConnectionInfoProvider>(p => p.GetConnectionInfo(organizationId) == provisioned),
            Mock.Of<IProvisionedAzureSqlConnectionInfoProvider>(), null, Mock.Of<IAccessTokenProviderFactory>(), Serilog.Core.Logger.None, null);
        var factory = new ConfiguredModelServerFactory(new ConfiguredCubeServerFactory(null, null, null), warehouseFactory);

        // The organization id given to Create is what the warehouse factory passes to the
        // provisioned connection provider.
        var server = factory.Create(new ModelServerState(new NullCubeServerState(), new ProvisionedMsSqlServerWarehouseServerState()), organizationId);

        Assert.IsType<NullCubeServer>(server.Cube);
        var warehouse = Assert.IsType<ConfiguredProvisionedMsSqlWarehouseServer>(server.Warehouse);
        // Assert.Same checks reference identity, so the warehouse must keep the provider's
        // instance rather than a copy.
        Assert.Same(provisioned, warehouse.ConnectionInfo);
    }
}
