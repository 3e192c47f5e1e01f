/*
 * Turns a new-organization server configuration into a MicrosoftModelServerResource that holds a
 * cube state and a warehouse state. Both public methods build the resource through
 * CreateModelServerResource. CreateDataServerResource then checks the connections of self-hosted
 * servers and marks provisioned ones as successful without testing them. TestConnection instead
 * hands the built resource to the connection tester. Server types are mapped from the web model
 * enums, and authentication modes are mapped from ConnectAsAccount; unknown values throw.
 */
using System;
using System.Threading.Tasks;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using GarmeFen.Core.Settings.New;
using GarmeFen.Licensing;
using ObmeDor.Core.Actions;
using ObmeDor.UI.Controllers.Helper;
using ObmeDor.UI.Localization;
using ObmeDor.UI.Resources;
using ObmeDor.Warehouse.AzureSql;
using ObmeDor.Warehouse.MsSqlServer;
using Pelvazo.Web.Core.Models;
using Pelvazo.Web.Core.Models.DataSource;
using Pelvazo.Web.Core.Resources.DataSource;

namespace ObmeDor.UI.ModelServers
{
    public class NewOrganizationMicrosoftModelServerFactory : INewOrganizationDataServerFactory
    {
        private readonly IModelServerConnectionTester connectionTester;
        private readonly ILicensedFeaturesProvider licensedFeaturesProvider;
        private readonly IConfiguredWarehouseServerFactory warehouseServerFactory;
        private readonly IConfiguredCubeServerFactory cubeServerFactory;
        private readonly DefaultQueryTimeoutSeconds defaultQueryTimeout;
        private readonly OrganizationId organizationId;

        public NewOrganizationMicrosoftModelServerFactory(
            IModelServerConnectionTester connectionTester,
            ILicensedFeaturesProvider licensedFeaturesProvider,
            IConfiguredWarehouseServerFactory warehouseServerFactory,
            IConfiguredCubeServerFactory cubeServerFactory,
            DefaultQueryTimeoutSeconds defaultQueryTimeout,
            OrganizationId organizationId)
        {
            this.connectionTester = connectionTester;
            this.licensedFeaturesProvider = licensedFeaturesProvider;
            this.warehouseServerFactory = warehouseServerFactory;
            this.cubeServerFactory = cubeServerFactory;
            this.defaultQueryTimeout = defaultQueryTimeout;
            this.organizationId = organizationId;
        }

        public Resource CreateDataServerResource(NewDataServerConfig config)
        {
            var modelServerResource = CreateModelServerResource(config);

            // Provisioned warehouses are not tested here. Both provisioned types, and a missing
            // warehouse config, go to the else branch.
            if (config.Warehouse != null && config.Warehouse.WarehouseServerType != global::Pelvazo.Web.Core.Models.WarehouseServerType.ProvisionedAzureSql && config.Warehouse.WarehouseServerType != global::Pelvazo.Web.Core.Models.WarehouseServerType.ProvisionedMsSql)
            {
                // Builds a configured server from the new state and tests its connection for this
                // organization.
                warehouseServerFactory.Create(modelServerResource.Data.Warehouse, organizationId).RefreshConnectionStatus();
            }
            else
            {
                // Stores an empty success so that skipped servers still carry a status.
                modelServerResource.Data.Warehouse.LastKnownConnectionStatus = new SuccessfulActionResult(string.Empty);
            }

            // A missing config and ProvisionedAnalysisServices skip the test. CubeServerType.None
            // is still tested, through a configured server built from its NullCubeServerState.
            if (config.CubeServer != null && config.CubeServer.CubeServerType != global::Pelvazo.Web.Core.Models.CubeServerType.ProvisionedAnalysisServices)
            {
                cubeServerFactory.Create(modelServerResource.Data.Cube, organizationId).RefreshConnectionStatus();
            }
            else
            {
                modelServerResource.Data.Cube.LastKnownConnectionStatus = new SuccessfulActionResult(string.Empty);
            }

            return modelServerResource;
        }

        public Task<TestConnectionsResult> TestConnection(NewDataServerConfig config)
        {
            // Builds the same resource as CreateDataServerResource, but does not refresh or set
            // any connection status before handing it to the tester.
            var modelServerResource = CreateModelServerResource(config);

            return connectionTester.TestConnection(modelServerResource);
        }

        private MicrosoftModelServerResource CreateModelServerResource(NewDataServerConfig config)
        {
            // The cube state is configured before the warehouse state, and the two are then
            // combined into one resource.
            var cubeServer = ConfigureCubeServer(config.CubeServer);
            var warehouseServer = ConfigureWarehouseServer(config.Warehouse);

            return CreateMicrosoftModelServerResource(cubeServer, warehouseServer);
        }

        private ICubeServerState ConfigureCubeServer(DataServerCubeConfig cubeServerConfig)
        {
            // A missing cube config is treated the same as CubeServerType.None.
            if (cubeServerConfig == null)
            {
                return new NullCubeServerState();
            }

            switch (cubeServerConfig.CubeServerType)
            {
                case global::Pelvazo.Web.Core.Models.CubeServerType.None:
                    return new NullCubeServerState();

                case global::Pelvazo.Web.Core.Models.CubeServerType.ProvisionedAnalysisServices:
                    // A provisioned server needs no connection details, only the default query
                    // timeout.
                    return new ProvisionedAnalysisServicesCubeServerState(defaultQueryTimeout);

                case global::Pelvazo.Web.Core.Models.CubeServerType.AnalysisServices:
                    var analysisServicesCubeServerState =
                        new AnalysisServicesCubeServerState(defaultQueryTimeout);

                    analysisServicesCubeServerState.ConnectionInfo.Server = cubeServerConfig.Server;
                    analysisServicesCubeServerState.ConnectionInfo.ConnectAsAccount =
                        cubeServerConfig.ConnectAs.ToServerModel();

                    // The user name and password are copied only for AlternateAccount; every other
                    // account type leaves them unset.
                    if (cubeServerConfig.ConnectAs == ConnectAsAccount.AlternateAccount)
                    {
                        analysisServicesCubeServerState.ConnectionInfo.UserName = cubeServerConfig.DomainUserName;
                        analysisServicesCubeServerState.ConnectionInfo.Password = cubeServerConfig.Password;
                    }

                    return analysisServicesCubeServerState;

                default:
                    // Reached for any CubeServerType value not listed above.
                    throw new ArgumentException();
            }
        }

        private static IWarehouseServerState ConfigureWarehouseServer(
            DataServerWarehouseConfig warehouseServerConfig)
        {
            // Both provisioned types need no connection data. The two self-hosted types take the
            // server, the user name and the password from the config.
            switch (warehouseServerConfig.WarehouseServerType)
            {
                case global::Pelvazo.Web.Core.Models.WarehouseServerType.ProvisionedAzureSql:
                    return new ProvisionedAzureSqlWarehouseServerState();

                case global::Pelvazo.Web.Core.Models.WarehouseServerType.ProvisionedMsSql:
                    return new ProvisionedMsSqlServerWarehouseServerState();

                case global::Pelvazo.Web.Core.Models.WarehouseServerType.ByoAzureSql:
                    // The login name comes from DomainUserName, and the ConnectAs value is mapped
                    // by AzureDatabaseAuthenticationMode; 20_000 is passed as the second
                    // constructor argument.
                    return new ByoAzureSqlWarehouseServerState(
                        new AzureSqlServerConnectionInfo(
                            warehouseServerConfig.Server,
                            warehouseServerConfig.DomainUserName,
                            warehouseServerConfig.Password,
                            AzureDatabaseAuthenticationMode(warehouseServerConfig.ConnectAs), null, null),
                        20_000);

                case global::Pelvazo.Web.Core.Models.WarehouseServerType.MsSql:
                    // The ConnectAs value is mapped by DatabaseAuthenticationMode, which throws
                    // for the Azure account types; 200_000 is passed as the second constructor
                    // argument.
                    return new MsSqlServerWarehouseServerState(
                        new MsSqlServerServerConnectionInfo(
                            warehouseServerConfig.Server,
                            warehouseServerConfig.DomainUserName,
                            warehouseServerConfig.Password,
                            DatabaseAuthenticationMode(warehouseServerConfig.ConnectAs)),
                        200_000);

                default:
                    throw new ArgumentException();
            }
        }

        private static AzureSqlAuthentication AzureDatabaseAuthenticationMode(ConnectAsAccount connectAs)
        {
            // Only AzureUserInteractive maps to Entra. Every other listed account type maps to Sql
            // authentication, and an unlisted value throws.
            switch (connectAs)
            {
                case ConnectAsAccount.AzureUserPassword:
                    return AzureSqlAuthentication.Sql;

                case ConnectAsAccount.AzureUserInteractive:
                    return AzureSqlAuthentication.Entra;

                case ConnectAsAccount.AppPoolServiceAccount:
                case ConnectAsAccount.AlternateAccount:
                case ConnectAsAccount.SqlUser:
                    return AzureSqlAuthentication.Sql;

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        private static DatabaseAuthentication DatabaseAuthenticationMode(ConnectAsAccount connectAs)
        {
            // AppPoolServiceAccount maps to Service, AlternateAccount to Windows and SqlUser to
            // Sql; the Azure account types reach the default and throw.
            switch (connectAs)
            {
                case ConnectAsAccount.AppPoolServiceAccount:
                    return DatabaseAuthentication.Service;
                case ConnectAsAccount.AlternateAccount:
                    return DatabaseAuthentication.Windows;
                case ConnectAsAccount.SqlUser:
                    return DatabaseAuthentication.Sql;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        private static MicrosoftModelServerResource CreateMicrosoftModelServerResource(
            ICubeServerState cubeServer,
            IWarehouseServerState warehouseServer)
        {
            var resource = new MicrosoftModelServerResource();
            // Defaults are applied first, so the name and data set below replace anything
            // ApplyDefaults puts in those two properties.
            resource.ApplyDefaults(null, null);
            resource.Name = new LocalizableString(ModelServerText.NewOrganizationResourceName);
            resource.Data = new ModelServerState(cubeServer, warehouseServer);
            return resource;
        }

        public bool SupportsCubeServer => true;

        public bool SupportsWarehouse => true;

        /// <summary>
        /// Licensing is judged by permission to create resources, not by whether the server types
        /// are available.
        /// </summary>
        public bool IsLicensed => licensedFeaturesProvider.IsLicensed(ResourceDesignPermissionAction.Create);
    }
}
