/*
 * Lets a client read, edit, test and reconfigure the connection settings of the injected model
 * server resource, whose state holds cube, warehouse and Tableau parts. Most actions first copy
 * the posted settings into that one resource through the connection adapter, then act on it. They
 * then test the connection, ask whether a retest is needed, or swap the cube or warehouse part for
 * a fresh default state of the chosen type. SaveAsProvisionedConfig takes a different path: it
 * never touches the resource, and instead builds cube and warehouse configs from the posted
 * Analysis Services and warehouse settings for the organization initializer. The resource is the
 * state the actions share, so in a request the settings update must come before any test, check or
 * type swap.
 */
using System;
using System.Threading.Tasks;
using System.Web.Mvc;
using Pelvazo.Attributes;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using GarmeFen.Core.Settings;
using GarmeFen.Core.Settings.New;
using ObmeDor.UI.Controllers.Helper;
using ObmeDor.UI.ModelServers;
using ObmeDor.UI.Models.ModelServer;
using ObmeDor.UI.Resources;
using ObmeDor.Warehouse.AzureSql;
using ObmeDor.Warehouse.MsSqlServer;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Models;
using Pelvazo.Web.Core.Mvc;
using Pelvazo.Web.Core.Resources.DataSource;
using CubeServerType = ObmeDor.UI.ModelServers.CubeServerType;
using WarehouseServerType = ObmeDor.UI.ModelServers.WarehouseServerType;
using WebModels = Pelvazo.Web.Core.Models;

namespace ObmeDor.UI.Controllers
{
    [TypeScriptService]
    [ResourceController]
    public class ModelServerController : Controller
    {
        /// <summary>
        /// The resource that every action except GetConnectionSettingsForResource and
        /// SaveAsProvisionedConfig reads or changes in place; posted settings are written into it
        /// before it is tested or rebuilt.
        /// </summary>
        private readonly MicrosoftModelServerResource serverResource;
        private readonly IModelServerConnectionAdapter modelServerConnectionAdapter;
        private readonly IModelServerConnectionTester modelServerConnectionTester;
        private readonly IConfiguredModelServerFactory modelServerFactory;
        private readonly IModelServerLastTestConnectionChecker modelServerLastTestConnectionChecker;
        private readonly IInsecureResourceService insecureResourceService;
        private readonly IOrganizationInitializer organizationInitializer;
        /// <summary>
        /// Passed into each new cube state built by CreateCubeServer, except NullCubeServerState,
        /// which takes no arguments.
        /// </summary>
        private readonly DefaultQueryTimeoutSeconds defaultQueryTimeoutSeconds;

        public ModelServerController(
            MicrosoftModelServerResource serverResource,
            IModelServerConnectionAdapter modelServerConnectionAdapter,
            IModelServerConnectionTester modelServerConnectionTester,
            IConfiguredModelServerFactory modelServerFactory,
            IModelServerLastTestConnectionChecker modelServerLastTestConnectionChecker,
            IInsecureResourceService insecureResourceService,
            IOrganizationInitializer organizationInitializer,
            DefaultQueryTimeoutSeconds defaultQueryTimeoutSeconds)
        {
            this.serverResource = serverResource;
            this.modelServerConnectionAdapter = modelServerConnectionAdapter;
            this.modelServerConnectionTester = modelServerConnectionTester;
            this.modelServerFactory = modelServerFactory;
            this.modelServerLastTestConnectionChecker = modelServerLastTestConnectionChecker;
            this.insecureResourceService = insecureResourceService;
            this.organizationInitializer = organizationInitializer;
            this.defaultQueryTimeoutSeconds = defaultQueryTimeoutSeconds;
        }
        
        public JsonNetResult<ModelServerClientConnectionSettingsModel> GetConnectionSettings()
        {
            return JsonNetResult.CreateForTypeScript(this.modelServerConnectionAdapter.GetConnectionSettings(this.serverResource));
        }

        /// <summary>
        /// Loads a resource by id through insecureResourceService.GetForRead instead of using the
        /// injected resource, so posted edits to the injected resource do not show up here.
        /// </summary>
        public JsonNetResult<ModelServerClientConnectionSettingsModel> GetConnectionSettingsForResource(Guid resourceId)
        {
            var server = insecureResourceService.GetForRead<MicrosoftModelServerResource>(resourceId);
            return JsonNetResult.CreateForTypeScript(this.modelServerConnectionAdapter.GetConnectionSettings(server));
        }

        public async Task<JsonNetResult<TestConnectionsResult>> TestConnection(ModelServerClientConnectionSettingsModel connectionSettingsModel)
        {
            // The await sits inside the using block, so the organization override stays in place
            // until the test has finished; returning the task without awaiting would dispose the
            // override before the test ran.
            using (StaticOrganization.OverrideCurrent(serverResource.Organization))
            {
                // Writes the posted values into the resource first, so the tester checks what the
                // user entered and not what was stored before.
                UpdateConnectionDetails(connectionSettingsModel);

                return await JsonNetResult.CreateForTypeScript<TestConnectionsResult>(this.modelServerConnectionTester.TestConnection(this.serverResource));
            }
        }

        /// <summary>
        /// Same order as TestConnection: apply the posted settings, build a configured model server
        /// from the updated resource, then return the checker's answer unchanged; unlike
        /// TestConnection, this runs without an organization override.
        /// </summary>
        public JsonNetResult<bool> NeedsTestConnection(ModelServerClientConnectionSettingsModel connectionSettingsModel)
        {
            UpdateConnectionDetails(connectionSettingsModel);

            var modelServer = this.modelServerFactory.Create(this.serverResource);
            var needsRetest = this.modelServerLastTestConnectionChecker.NeedsTestConnection(modelServer);
            return JsonNetResult.CreateForTypeScript(needsRetest);
        }

        /// <summary>
        /// Public, so it can also be called as an action on its own; TestConnection and
        /// NeedsTestConnection use it, while the two Change methods call the adapter directly.
        /// </summary>
        public void UpdateConnectionDetails(ModelServerClientConnectionSettingsModel connectionSettingsModel)
        {
            this.modelServerConnectionAdapter.UpdateConnectionDetails(this.serverResource, connectionSettingsModel);
        }

        /// <summary>
        /// Needs AnalysisServicesSettings and WarehouseSettings in the model to be non-null, or a
        /// NullReferenceException is thrown. The cube config is always typed AnalysisServices,
        /// whatever cube type the model carries, and IsPasswordDirty is set to true in every config
        /// built here.
        /// </summary>
        [SystemAdministratorsOnly]
        public void SaveAsProvisionedConfig(ModelServerClientConnectionSettingsModel connectionSettingsModel)
        {
            this.organizationInitializer.InitializeCubeServerConfig(new DataServerCubeConfig
            {
                Server = connectionSettingsModel.AnalysisServicesSettings.Server,
                ConnectAs = connectionSettingsModel.AnalysisServicesSettings.ConnectAsRadioValue,
                CubeServerType = WebModels.CubeServerType.AnalysisServices,
                DomainUserName = connectionSettingsModel.AnalysisServicesSettings.DomainUserName,
                Password = connectionSettingsModel.AnalysisServicesSettings.Password,
                IsPasswordDirty = true
            });

            // Only OnPremSql and ByoAzureSql are mapped here, and the cube config has already been
            // passed to the initializer above. So for a provisioned warehouse type, the cube call
            // has been made by the time NotImplementedException is thrown.
            DataServerWarehouseConfig warehouseConfig;
            switch (connectionSettingsModel.WarehouseSettings.Type)
            {
                // The SQL Server user name is stored in DomainUserName, and its Authentication
                // goes through the DatabaseAuthentication overload of GetConnectAs.
                case WarehouseServerType.OnPremSql:
                    warehouseConfig = new DataServerWarehouseConfig
                    {
                        Server = connectionSettingsModel.WarehouseSettings.MsSqlServerSettings.Server,
                        ConnectAs = GetConnectAs(connectionSettingsModel.WarehouseSettings.MsSqlServerSettings.Authentication),
                        WarehouseServerType = WebModels.WarehouseServerType.MsSql,
                        DomainUserName = connectionSettingsModel.WarehouseSettings.MsSqlServerSettings.UserName,
                        Password = connectionSettingsModel.WarehouseSettings.MsSqlServerSettings.Password,
                        IsPasswordDirty = true,
                    };
                    break;
                // Uses the AzureSqlAuthentication overload of GetConnectAs and is the only branch
                // that also sets AzureSqlWarehouseDatabaseType to WarehouseDatabase.
                case WarehouseServerType.ByoAzureSql:
                    warehouseConfig = new DataServerWarehouseConfig
                    {
                        Server = connectionSettingsModel.WarehouseSettings.ByoAzureSqlSettings.Server,
                        ConnectAs = GetConnectAs(connectionSettingsModel.WarehouseSettings.ByoAzureSqlSettings.Authentication),
                        WarehouseServerType = WebModels.WarehouseServerType.ByoAzureSql,
                        DomainUserName = connectionSettingsModel.WarehouseSettings.ByoAzureSqlSettings.UserName,
                        Password = connectionSettingsModel.WarehouseSettings.ByoAzureSqlSettings.Password,
                        IsPasswordDirty = true,
                        AzureSqlWarehouseDatabaseType = AzureSqlWarehouseDatabaseType.WarehouseDatabase
                    };
                    break;
                default:
                    throw new NotImplementedException(string.Format("{0} type not implemented", connectionSettingsModel.WarehouseSettings.Type));
            }

            this.organizationInitializer.InitializeWarehouseConfig(warehouseConfig);
        }

        /// <summary>
        /// Maps Service to AppPoolServiceAccount, Sql to SqlUser and Windows to AlternateAccount;
        /// any other value throws ArgumentOutOfRangeException, which aborts SaveAsProvisionedConfig
        /// after the cube config was initialized.
        /// </summary>
        private static ConnectAsAccount GetConnectAs(DatabaseAuthentication authentication)
        {
            switch (authentication)
            {
                case DatabaseAuthentication.Service:
                    return ConnectAsAccount.AppPoolServiceAccount;
                case DatabaseAuthentication.Sql:
                    return ConnectAsAccount.SqlUser;
                case DatabaseAuthentication.Windows:
                    return ConnectAsAccount.AlternateAccount;
                default:
                    throw new ArgumentOutOfRangeException(string.Format("Unexpected authentication type {0}", authentication));
            }
        }

        /// <summary>
        /// The overload is picked by the static type of the settings' Authentication property: Sql
        /// maps to SqlUser, User to AzureUserPassword and Entra to AzureUserInteractive, and any
        /// other value throws.
        /// </summary>
        private static ConnectAsAccount GetConnectAs(AzureSqlAuthentication authentication)
        {
            switch (authentication)
            {
                case AzureSqlAuthentication.Sql:
                    return ConnectAsAccount.SqlUser;
                case AzureSqlAuthentication.User:
                    return ConnectAsAccount.AzureUserPassword;
                case AzureSqlAuthentication.Entra:
                    return ConnectAsAccount.AzureUserInteractive;
                default:
                    throw new ArgumentOutOfRangeException(string.Format("Unexpected authentication type {0}", authentication));
            }
        }

        public void ChangeWarehouseServerType(ModelServerClientConnectionSettingsModel connectionSettingsModel)
        {
            // First update the existing settings so we don't lose any changes that we made before change this.
            this.modelServerConnectionAdapter.UpdateConnectionDetails(this.serverResource, connectionSettingsModel);
            
            // Keeps the current Cube and Tableau parts and puts a default warehouse state of the
            // posted type in place of the current one. This happens even when the type is
            // unchanged, so warehouse values applied by the update just above are replaced; for
            // example, picking ByoAzureSql yields a state built from
            // AzureSqlServerConnectionInfo.Default.
            this.serverResource.Data = new ModelServerState(this.serverResource.Data.Cube, CreateWarehouseServer(connectionSettingsModel.WarehouseSettings.Type), this.serverResource.Data.Tableau);
        }

        /// <summary>
        /// Bring-your-own types start from their default connection info plus a fixed number, while
        /// provisioned types take no arguments; any other value throws with the parameter name.
        /// </summary>
        private static IWarehouseServerState CreateWarehouseServer(WarehouseServerType warehouseServerType)
        {
            switch (warehouseServerType)
            {
                case WarehouseServerType.OnPremSql:
                    return new MsSqlServerWarehouseServerState(MsSqlServerServerConnectionInfo.Default, 200000);
                case WarehouseServerType.ProvisionedMsSql:
                    return new ProvisionedMsSqlServerWarehouseServerState();
                case WarehouseServerType.ByoAzureSql:
                    return new ByoAzureSqlWarehouseServerState(AzureSqlServerConnectionInfo.Default, 20000);
                case WarehouseServerType.ProvisionedAzureSql:
                    return new ProvisionedAzureSqlWarehouseServerState();
                default:
                    throw new ArgumentOutOfRangeException("warehouseServerType", warehouseServerType, null);
            }
        }

        public void ChangeCubeServerType(ModelServerClientConnectionSettingsModel connectionSettingsModel)
        {
            // First update the existing settings so we don't lose any changes that we made before change this.
            this.modelServerConnectionAdapter.UpdateConnectionDetails(this.serverResource, connectionSettingsModel);
            
            // The mirror of ChangeWarehouseServerType: it replaces only Cube and keeps Warehouse
            // and Tableau. The type comes from the model's top-level CubeServerType, not from a
            // nested settings object.
            this.serverResource.Data = new ModelServerState(CreateCubeServer(connectionSettingsModel.CubeServerType), this.serverResource.Data.Warehouse, this.serverResource.Data.Tableau);
        }

        /// <summary>
        /// An instance method rather than static because three of the states need
        /// defaultQueryTimeoutSeconds; None yields a NullCubeServerState.
        /// </summary>
        private ICubeServerState CreateCubeServer(CubeServerType type)
        {
            switch (type)
            {
                case CubeServerType.ByoMultiDimensional:
                    return new AnalysisServicesCubeServerState(this.defaultQueryTimeoutSeconds);
                case CubeServerType.ProvisionedMultiDimensional:
                    return new ProvisionedAnalysisServicesCubeServerState(this.defaultQueryTimeoutSeconds);
                case CubeServerType.AzureAnalysisServices:
                    return new AzureAnalysisServicesCubeServerState(this.defaultQueryTimeoutSeconds);
                case CubeServerType.None:
                    return new NullCubeServerState();
                default:
                    throw new ArgumentOutOfRangeException("type", type, null);
            }
        }
    }
}
