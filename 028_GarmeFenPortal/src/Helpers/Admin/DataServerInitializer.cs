/*
 * Supports setup of an organization's first data server. It reports what the provider's current
 * factory can do and offers defaults taken from the stored database configuration. It can also
 * test a proposed configuration and create the data server resource. Testing and creation both run
 * inside a SystemUserContext and go through the provider's Factory property.
 */
using System.Threading.Tasks;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Resources;
using GarmeFen.Licensing;
using GarmeFen.Core.Security;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Models;
using Pelvazo.Web.Core.Resources.DataSource;

namespace GarmeFen.Portal.Helpers.Admin
{
    public class DataServerInitializer : IDataServerInitializer
    {
        private readonly INewOrganizationDataServerFactoryProvider _dataServerFactoryProvider;
        private readonly IDatabaseConfigurationStore _databaseConfigurationStore;
        private readonly IResourceRepository _resourceRepository;
        private readonly ILicensedFeaturesProvider _licensedFeaturesProvider;

        public DataServerInitializer(
            INewOrganizationDataServerFactoryProvider dataServerFactoryProvider,
            IDatabaseConfigurationStore databaseConfigurationStore,
            IResourceRepository resourceRepository,
            ILicensedFeaturesProvider licensedFeaturesProvider)
        {
            _dataServerFactoryProvider = dataServerFactoryProvider;
            _databaseConfigurationStore = databaseConfigurationStore;
            _resourceRepository = resourceRepository;
            _licensedFeaturesProvider = licensedFeaturesProvider;
        }

        /// <summary>
        /// True only when the factory supports a cube server and either the Server or the
        /// CubeDesignerBasic design action is licensed. Without factory support it is false
        /// whatever the licensing.
        /// </summary>
        public bool IsCubeServerSupported =>
            _dataServerFactoryProvider.Factory.SupportsCubeServer
            && (_licensedFeaturesProvider.IsLicensed(ResourceDesignPermissionAction.Server)
             || _licensedFeaturesProvider.IsLicensed(ResourceDesignPermissionAction.CubeDesignerBasic));

        public bool IsWarehouseSupported =>
            _dataServerFactoryProvider.Factory.SupportsWarehouse;

        /// <summary>
        /// Both servers default to the database's own server, using Analysis Services for cubes and
        /// MsSql reached as a SQL user for the warehouse. No user name or password is set here.
        /// </summary>
        public NewDataServerConfig DefaultDataServerConfig()
        {
            return new NewDataServerConfig
            {
                CubeServer = new DataServerCubeConfig
                {
                    Server = DatabaseConfiguration.Server,
                    CubeServerType = CubeServerType.AnalysisServices,
                },
                Warehouse = new DataServerWarehouseConfig
                {
                    Server = DatabaseConfiguration.Server,
                    ConnectAs = ConnectAsAccount.SqlUser,
                    WarehouseServerType = WarehouseServerType.MsSql,
                }
            };
        }

        public async Task<TestConnectionsResult> TestDataServerConnection(NewDataServerConfig config)
        {
            // Before the test runs, any password the client left untouched is replaced with the
            // database password, and this changes the config object that was passed in.
            using (new SystemUserContext())
            {
                DefaultToDatabaseCredentialsIfUnchanged(config.CubeServer);
                DefaultToDatabaseCredentialsIfUnchanged(config.Warehouse);

                return await _dataServerFactoryProvider.Factory.TestConnection(config).ConfigureAwait(false);
            }
        }

        public void CreateInitialDataServer(NewDataServerConfig initialDataServerConfig, Organization organization)
        {
            using (new SystemUserContext())
            {
                var dataServer = _dataServerFactoryProvider.Factory.CreateDataServerResource(initialDataServerConfig);

                // When the factory returns a null resource, nothing is saved and the method
                // returns without error.
                if (dataServer == null)
                {
                    return;
                }

                // The new data server goes under the organization's public folder before it is
                // saved.
                dataServer.Parent = organization.PublicFolder;
                _resourceRepository.SystemSaveOrCreate(dataServer);
            }
        }

        /// <summary>
        /// A password the user edited is kept. Otherwise the database configuration's password is
        /// used, so an untouched field tests with the database's own credentials.
        /// </summary>
        private void DefaultToDatabaseCredentialsIfUnchanged(DataServerCubeConfig config)
        {
            config.Password = config.IsPasswordDirty
                ? config.Password
                : DatabaseConfiguration.Password.Value;
        }

        private void DefaultToDatabaseCredentialsIfUnchanged(DataServerWarehouseConfig config)
        {
            config.Password = config.IsPasswordDirty
                ? config.Password
                : DatabaseConfiguration.Password.Value;
        }

        /// <summary>
        /// Each access reads through the store, so Server and Password come from whatever
        /// configuration the store holds at that moment.
        /// </summary>
        private DatabaseConfiguration DatabaseConfiguration => _databaseConfigurationStore.DatabaseConfiguration;
    }
}
