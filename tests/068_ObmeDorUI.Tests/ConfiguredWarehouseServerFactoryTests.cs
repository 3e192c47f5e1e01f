/*
 * Checks CreateWithLogin, which builds a warehouse server from a stored state but signs in with
 * the given SQL login instead of the stored authentication. Both tests use a factory whose
 * dependencies are mocks or null, and one login with fixed test credentials. They check that the
 * resulting connection info combines the stored server with the login, and that the stored state
 * itself is left as it was.
 */
using GarmeFen.Core.Security;
using Moq;
using ObmeDor.Core.Actions;
using ObmeDor.UI.ModelServers;
using ObmeDor.Warehouse.AzureSql;
using ObmeDor.Warehouse.MsSqlServer;
using Xunit;

public class ConfiguredWarehouseServerFactoryTests
{
    private static readonly ISqlUserCredentials Login =
        Mock.Of<ISqlUserCredentials>(c => c.Username == "loader" && c.Password == "secret");

    private static ConfiguredWarehouseServerFactory CreateFactory() => new(
        Mock.Of<IMsSqlServerWarehouseServer>(), Mock.Of<IAzureSqlWarehouseServer>(),
        Mock.Of<IMsSqlServerServerCommandExecutorFactory>(), Mock.Of<IProvisionedMsSqlServerConnectionInfoProvider>(),
        Mock.Of<IProvisionedAzureSqlConnectionInfoProvider>(), null, Mock.Of<IAccessTokenProviderFactory>(),
        Serilog.Core.Logger.None, null);

    // A stored SQL Server warehouse signed in by Windows gets the given login as a SQL login; the
    // stored state itself keeps its own sign-in.
    [Fact]
    public void CreateWithLoginSwapsTheLoginIntoAStoredSqlServerWarehouse()
    {
        // The stored state uses Windows authentication with an empty user and password, and a bulk
        // copy batch size of 5000.
        var stored = new MsSqlServerWarehouseServerState(
            new MsSqlServerServerConnectionInfo("sql01", "", "", DatabaseAuthentication.Windows),
            new SuccessfulActionResult("ok"), null, 5000);

        var server = CreateFactory().CreateWithLogin(stored, OrganizationId.Empty, Login);

        var sqlServer = Assert.IsType<ConfiguredMsSqlServerWarehouseServer>(server);
        // The server name comes from the stored state, the user and password come from the login,
        // and the authentication becomes Sql.
        Assert.Equal(new MsSqlServerServerConnectionInfo("sql01", "loader", "secret", DatabaseAuthentication.Sql), sqlServer.ConnectionInfo);
        Assert.Equal(5000, sqlServer.BulkCopyBatchSize);
        // The stored state still says Windows, so the server got a new connection info instead of
        // a changed stored one.
        Assert.Equal(DatabaseAuthentication.Windows, stored.ConnectionInfo.Authentication);
    }

    // A bring-your-own Azure SQL warehouse on an Entra token drops the token for the SQL login.
    [Fact]
    public void CreateWithLoginTurnsAnEntraAzureSqlWarehouseIntoASqlLogin()
    {
        // The stored Azure SQL state signs in with an Entra token and carries "Sales" as its last
        // constructor value.
        var stored = new ByoAzureSqlWarehouseServerState(
            new AzureSqlServerConnectionInfo("az.database.windows.net", "", "", AzureSqlAuthentication.Entra, null, "Sales"), 1000);

        var server = CreateFactory().CreateWithLogin(stored, OrganizationId.Empty, Login);

        var azureSql = Assert.IsType<ConfiguredByoAzureSqlWarehouseServer>(server);
        // Besides the login and the switch to Sql authentication, the last value, "Sales", comes
        // back as null in the configured connection info.
        Assert.Equal(new AzureSqlServerConnectionInfo("az.database.windows.net", "loader", "secret", AzureSqlAuthentication.Sql, null, null), azureSql.ConnectionInfo);
    }
}
