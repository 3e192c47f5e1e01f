/*
 * Takes the model server connection adapter through a read-and-update cycle for a SQL Server
 * warehouse with no cube server. GetConnectionSettings turns the stored resource into editable
 * settings with the password masked. UpdateConnectionDetails then writes the edited settings back
 * into the same warehouse state object, so the assertions read the warehouse variable directly.
 * The stored password is replaced only once PasswordIsDirty is set.
 */
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using Moq;
using ObmeDor.UI.Controllers.Helper;
using ObmeDor.UI.ModelServers;
using ObmeDor.UI.Resources;
using ObmeDor.Warehouse.MsSqlServer;
using Pelvazo.Text;
using Pelvazo.Web.Core.Resources.DataSource;
using Xunit;

public class ModelServerConnectionAdapterTests
{
    // The connection screen shows the warehouse's settings with the password masked; posting them back with a new
    // server keeps the stored password until the user types a new one.
    [Fact]
    public void A_model_servers_warehouse_settings_are_read_masked_and_updated_keeping_an_unchanged_password()
    {
        // Replaces the static type-info manager so that every type gets a null type info and the
        // resource can be built without real type registration.
        ResourceTypeInfoManager.Instance = Mock.Of<IResourceTypeInfoManager>(m => m.GetTypeInfo(It.IsAny<System.Type>()) == new NullResourceTypeInfo());
        var warehouse = new MsSqlServerWarehouseServerState(new MsSqlServerServerConnectionInfo("sql01", "loader", "secret", DatabaseAuthentication.Sql), 5000);
        var resource = new MicrosoftModelServerResource { Name = new LocalizableString("Warehouse server"), Data = new ModelServerState(new NullCubeServerState(), warehouse) };
        // The application pool user's name is mocked because the settings report it back as the
        // SQL app-pool service account.
        var adapter = new ModelServerConnectionAdapter(Mock.Of<IConnectionDetailsAdapter>(), Mock.Of<IApplicationPoolUser>(u => u.UserName == "IIS APPPOOL\\GarmeFen"),
            Mock.Of<IProvisionedAzureSqlConnectionInfoProvider>(), Mock.Of<IProvisionedMsSqlServerConnectionInfoProvider>());

        var settings = adapter.GetConnectionSettings(resource);
        Assert.Equal(("Warehouse server", CubeServerType.None, WarehouseServerType.OnPremSql), (settings.ResourceName, settings.CubeServerType, settings.WarehouseSettings.Type));
        var sql = settings.WarehouseSettings.MsSqlServerSettings;
        // The password comes back as the mask of the stored value, never as the stored text.
        Assert.Equal(("sql01", "loader", "secret".ToPasswordMask(), 5000, "IIS APPPOOL\\GarmeFen"), (sql.Server, sql.UserName, sql.Password, sql.BulkCopyBatchSize, sql.AppPoolServiceAccount));

        sql.Server = "sql02";
        sql.BulkCopyBatchSize = 20000;
        // PasswordIsDirty is still false, so the masked text in sql.Password is not written back:
        // the server and batch size change while the stored password stays "secret".
        adapter.UpdateConnectionDetails(resource, settings);
        Assert.Equal(new MsSqlServerServerConnectionInfo("sql02", "loader", "secret", DatabaseAuthentication.Sql), warehouse.ConnectionInfo);
        Assert.Equal(20000, warehouse.BulkCopyBatchSize);

        sql.Password = "new secret";
        // Only with the dirty flag set does the typed password replace the stored one.
        sql.PasswordIsDirty = true;
        adapter.UpdateConnectionDetails(resource, settings);
        Assert.Equal("new secret", warehouse.ConnectionInfo.Password);
    }
}
