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
    /// <summary>
    /// Builds the data-server resource for a new organization from the setup wizard's
    /// configuration: a warehouse plus an optional cube server.
    /// </summary>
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
            // Built first so the connection tests below run against the same states that are
            // returned.
            var modelServerResource = CreateModelServerResource(config);

            // Only servers the user supplied get a live test. Provisioned servers are marked
            // successful without connecting. A null Warehouse also takes this branch, although
            // ConfigureWarehouseServer has already dereferenced it.
            if (config.Warehouse != null && config.Warehouse.WarehouseServerType != WarehouseServerType.New_ProvisionedAzureSql && config.Warehouse.WarehouseServerType != WarehouseServerType.New_ProvisionedMicrosoftSqlServer)
            {
                warehouseServerFactory.Create(modelServerResource.Data.Warehouse, organizationId).RefreshConnectionStatus();
            }
            else
            {
                modelServerResource.Data.Warehouse.LastKnownConnectionStatus = new SuccessfulActionResult(string.Empty);
            }

            // A null or absent cube and a provisioned cube both skip the test. The null cube state
            // still receives a success status.
            if (config.CubeServer != null && config.CubeServer.CubeServerType != CubeServerType.New_ProvisionedAnalysisServices)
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
            var modelServerResource = CreateModelServerResource(config);

            return connectionTester.TestConnection(modelServerResource);
        }

        private MicrosoftModelServerResource CreateModelServerResource(NewDataServerConfig config)
        {
            // The cube is configured before the warehouse. A null cube config is allowed, while a
            // null warehouse config throws NullReferenceException.
            var cubeServer = ConfigureCubeServer(config.CubeServer);
            var warehouseServer = ConfigureWarehouseServer(config.Warehouse);

            return CreateMicrosoftModelServerResource(cubeServer, warehouseServer);
        }

        private ICubeServerState ConfigureCubeServer(DataServerCubeConfig cubeServerConfig)
        {
            if (cubeServerConfig == null)
            {
                return new NullCubeServerState();
            }

            switch (cubeServerConfig.CubeServerType)
            {
                case CubeServerType.None_NoCube:
                    return new NullCubeServerState();

                case CubeServerType.New_ProvisionedAnalysisServices:
                    return new ProvisionedAnalysisServicesCubeServerState(defaultQueryTimeout);

                case CubeServerType.New_SqlServerAnalysisServices:
                    var analysisServicesCubeServerState =
                        new AnalysisServicesCubeServerState(defaultQueryTimeout);

                    analysisServicesCubeServerState.ConnectionInfo.Server = cubeServerConfig.Server;
                    analysisServicesCubeServerState.ConnectionInfo.ConnectAsAccount =
                        cubeServerConfig.ConnectAs.ToServerModel();

                    // Domain credentials are copied only for custom credentials; other modes leave
                    // user name and password unset.
                    if (cubeServerConfig.ConnectAs == ConnectAsAccount.CustomCredentials)
                    {
                        analysisServicesCubeServerState.ConnectionInfo.UserName = cubeServerConfig.DomainUserName;
                        analysisServicesCubeServerState.ConnectionInfo.Password = cubeServerConfig.Password;
                    }

                    return analysisServicesCubeServerState;

                default:
                    // Any other cube type, including unknown enum values, is rejected.
                    throw new ArgumentException();
            }
        }

        private static IWarehouseServerState ConfigureWarehouseServer(
            DataServerWarehouseConfig warehouseServerConfig)
        {
            switch (warehouseServerConfig.WarehouseServerType)
            {
                case WarehouseServerType.New_ProvisionedAzureSql:
                    // Provisioned states carry no connection details; the server supplies them
                    // later from the tenant setup.
                    return new ProvisionedAzureSqlWarehouseServerState();

                case WarehouseServerType.New_ProvisionedMicrosoftSqlServer:
                    return new ProvisionedMsSqlServerWarehouseServerState();

                case WarehouseServerType.New_AzureSql:
                    return new ByoAzureSqlWarehouseServerState(
                        new AzureSqlServerConnectionInfo(
                            warehouseServerConfig.Server,
                            warehouseServerConfig.DomainUserName,
                            warehouseServerConfig.Password,
                            AzureDatabaseAuthenticationMode(warehouseServerConfig.ConnectAs)),
                        20_000);

                case WarehouseServerType.New_MicrosoftSqlServer:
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

        /// <summary>
        /// Maps the wizard's connect-as choice to Azure SQL authentication. ThisUser and
        /// CustomCredentials both fall back to SQL Server login.
        /// </summary>
        private static AzureSqlAuthentication AzureDatabaseAuthenticationMode(ConnectAsAccount connectAs)
        {
            switch (connectAs)
            {
                case ConnectAsAccount.AzureSqlActiveDirectoryUser:
                    return AzureSqlAuthentication.SqlServer;

                case ConnectAsAccount.AzureSqlActiveDirectoryManagedIdentity:
                    return AzureSqlAuthentication.ActiveDirectoryIntegrated;

                case ConnectAsAccount.AzureSqlActiveDirectoryInteractive:
                    return AzureSqlAuthentication.ActiveDirectoryInteractive;

                case ConnectAsAccount.ThisUser:
                case ConnectAsAccount.CustomCredentials:
                    return AzureSqlAuthentication.SqlServer;

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// ThisUser uses Windows authentication. Interactive Azure sign-in has no case here and
        /// throws.
        /// </summary>
        private static DatabaseAuthentication DatabaseAuthenticationMode(ConnectAsAccount connectAs)
        {
            switch (connectAs)
            {
                case ConnectAsAccount.ThisUser:
                    return DatabaseAuthentication.Windows;
                case ConnectAsAccount.CustomCredentials:
                    return DatabaseAuthentication.SqlServer;
                case ConnectAsAccount.AzureSqlActiveDirectoryUser:
                    return DatabaseAuthentication.ActiveDirectoryUser;
                case ConnectAsAccount.AzureSqlActiveDirectoryManagedIdentity:
                    return DatabaseAuthentication.SqlServer;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        private static MicrosoftModelServerResource CreateMicrosoftModelServerResource(
            ICubeServerState cubeServer,
            IWarehouseServerState warehouseServer)
        {
            var resource = new MicrosoftModelServerResource();
            // Defaults are applied before Name and Data are set, so these assignments override
            // whatever the defaults put there.
            resource.ApplyDefaults(null);
            resource.Name = new LocalizableString(ModelServerText.NewOrganizationResourceName);
            resource.Data = new ModelServerState(cubeServer, warehouseServer);
            return resource;
        }

        public bool SupportsCubeServer => true;

        public bool SupportsWarehouse => true;

        public bool IsLicensed => licensedFeaturesProvider.IsLicensed(ResourceDesignPermissionAction.Create);
    }
}
