using Autofac.AttributeExtensions;
using GarmeFen.Core.Security;
using GarmeFen.Core.Settings;
using GarmeFen.Core.Settings.New;
using Pelvazo.Cryptography;
using Pelvazo.Text;
using Pelvazo.Web.Core.Models;

namespace GarmeFen.Portal.Helpers.Admin
{
    /// <summary>
    /// Initializes an organization for first-time use
    /// </summary>
    [InstancePerDependency(As = new []{typeof(Pelvazo.Web.Core.Models.IOrganizationInitializer)})]
    public class OrganizationInitializer : Pelvazo.Web.Core.Models.IOrganizationInitializer
    {
        private readonly Organization _organization;
        private readonly IOrgSettingsStore _orgSettings;
        private readonly ProvisionedAzureSqlWarehouseConnectionInfoSetting _provisionedAzureSqlWarehouseConnectionInfoSetting;
        private readonly ProvisionedMsSqlServerWarehouseConnectionInfoSetting _provisionedMsSqlServerWarehouseConnectionInfoSetting;
        private readonly ProvisionedCubeConnectionInfoSetting _provisionedCubeConnectionInfoSetting;
        private readonly IDataServerInitializer _dataServerInitializer;

        /// <summary>
        /// Initializes a new instance of a <see cref="OrganizationInitializer"/> class
        /// </summary>
        /// <param name="organization">The organization whose config to apply</param>
        /// <param name="orgSettingsStore">The organization's settings provider</param>
        /// <param name="provisionedAzureSqlWarehouseConnectionInfoSetting">A setting holding the Azure SQL warehouse server connection info for this organization</param>
        /// <param name="provisionedCubeConnectionInfoSetting">A setting holding the cube server connection info for this organization</param>
        public OrganizationInitializer(Organization organization, 
            IOrgSettingsStore orgSettingsStore, 
            ProvisionedAzureSqlWarehouseConnectionInfoSetting provisionedAzureSqlWarehouseConnectionInfoSetting,
            ProvisionedMsSqlServerWarehouseConnectionInfoSetting provisionedMsSqlServerWarehouseConnectionInfoSetting,
            ProvisionedCubeConnectionInfoSetting provisionedCubeConnectionInfoSetting,
            IDataServerInitializer dataServerInitializer)
        {
            _organization = organization;
            _orgSettings = orgSettingsStore;
            _provisionedAzureSqlWarehouseConnectionInfoSetting = provisionedAzureSqlWarehouseConnectionInfoSetting;
            _provisionedMsSqlServerWarehouseConnectionInfoSetting = provisionedMsSqlServerWarehouseConnectionInfoSetting;
            _provisionedCubeConnectionInfoSetting = provisionedCubeConnectionInfoSetting;
            _dataServerInitializer = dataServerInitializer;
        }

        /// <summary>
        /// Initializes an organization
        /// </summary>
        /// <param name="initialDataServerConfig">Config given in the setup page</param>
        public void InitializeOrganization(NewDataServerConfig? initialDataServerConfig)
        {
            // Without setup config nothing is stored and no initial data server is created.
            if (initialDataServerConfig == null)
            {
                return;
            }
            // Connection settings are saved before the data server is created so it can be built
            // from the settings already stored.
            InitializeWarehouseConfig(initialDataServerConfig.Warehouse);
            InitializeCubeServerConfig(initialDataServerConfig.CubeServer);
            
            _dataServerInitializer.CreateInitialDataServer(initialDataServerConfig, _organization);
        }

        /// <summary>
        /// Initializes the data warehouse for an organization
        /// </summary>
        /// <param name="warehouseConfig">Config given in the setup page</param>
        public void InitializeWarehouseConfig(DataServerWarehouseConfig? warehouseConfig)
        {
            // A missing warehouse config leaves the warehouse settings untouched.
            if (warehouseConfig == null)
            {
                return;
            }
            // Only ProvisionedAzureSql and ProvisionedMsSql warehouse types are stored; any other type is silently skipped.
            if (warehouseConfig.WarehouseServerType == WarehouseServerType.ProvisionedAzureSql)
            {
                // An empty or null external server name falls back to the internal server name, so
                // ExternalServer is always set when Server is.
                var provisionedConnectionInfo = new ProvisionedAzureSqlWarehouseConnectionInfo
                {
                    Server = warehouseConfig.Server,
                    ExternalServer = warehouseConfig.ExternalServer.NullIfEmpty() ?? warehouseConfig.Server,
                    UserName = warehouseConfig.DomainUserName,
                    EncryptedPassword = new EncryptedString(EncryptionSettingsProvider.KeyProvider, warehouseConfig.Password).EncryptedValue,
                    AzureSqlWarehouseDatabaseType = warehouseConfig.AzureSqlWarehouseDatabaseType,
                    ElasticPoolName = warehouseConfig.ElasticPoolName
                };

                _orgSettings.ChangeSettings(w => w.Set(_provisionedAzureSqlWarehouseConnectionInfoSetting, provisionedConnectionInfo));
            }
            else if (warehouseConfig.WarehouseServerType == WarehouseServerType.ProvisionedMsSql)
            {
                var provisionedConnectionInfo = new ProvisionedWarehouseConnectionInfo
                {
                    Server = warehouseConfig.Server,
                    ExternalServer = warehouseConfig.ExternalServer.NullIfEmpty() ?? warehouseConfig.Server,
                    UserName = warehouseConfig.DomainUserName,
                    EncryptedPassword = new EncryptedString(EncryptionSettingsProvider.KeyProvider, warehouseConfig.Password).EncryptedValue
                };

                _orgSettings.ChangeSettings(w => w.Set(_provisionedMsSqlServerWarehouseConnectionInfoSetting, provisionedConnectionInfo));
            }
        }

        /// <summary>
        /// Initializes the cube server for an organization
        /// </summary>
        /// <param name="cubeServerConfig">Config given in the setup page</param>
        public void InitializeCubeServerConfig(DataServerCubeConfig? cubeServerConfig)
        {
            if (cubeServerConfig == null)
            {
                return;
            }
            // Only the ProvisionedAnalysisServices cube server type is stored; other types leave the cube setting unset,
            // and the cube warmup then skips the organization.
            if (cubeServerConfig.CubeServerType == CubeServerType.ProvisionedAnalysisServices)
            {
                var provisionedConnectionInfo = new ProvisionedCubeConnectionInfo
                {
                    Server = cubeServerConfig.Server,
                    ExternalServer = cubeServerConfig.ExternalServer.NullIfEmpty() ?? cubeServerConfig.Server,
                    UserName = cubeServerConfig.DomainUserName,
                    EncryptedPassword = new EncryptedString(EncryptionSettingsProvider.KeyProvider, cubeServerConfig.Password).EncryptedValue
                };

                _orgSettings.ChangeSettings(w => w.Set(_provisionedCubeConnectionInfoSetting, provisionedConnectionInfo));
            }
        }
    }
}
