/*
 * Builds the connection info for an organization's provisioned Azure SQL warehouse from that
 * organization's stored setting. On every call it reads the setting through the organization
 * setting factory and decrypts the stored password with the key provider from
 * EncryptionSettingsProvider. It then copies the server, external server, user name, database type
 * and elastic pool name across. Autofac registers the class as a single instance exposed as
 * IProvisionedAzureSqlConnectionInfoProvider.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Core.Persistence.Sql;
using GarmeFen.Core.Security;
using GarmeFen.Core.Settings.New;
using Pelvazo.Cryptography;
using ObmeDor.Warehouse.AzureSql;

namespace ObmeDor.UI.ModelServers
{
    [SingleInstance(As = new[] { typeof(IProvisionedAzureSqlConnectionInfoProvider) })]
    internal class ProvisionedAzureSqlConnectionInfoProvider : IProvisionedAzureSqlConnectionInfoProvider
    {
        public ProvisionedAzureSqlConnectionInfoProvider(IOrganizationSettingFactory organizationSettingFactory)
        {
            _organizationSettingFactory = organizationSettingFactory;
        }

        public ProvisionedAzureSqlServerConnectionInfo GetConnectionInfo(OrganizationId organizationId)
        {
            // Nothing is cached in this class, so each call asks the factory again.
            var azureSqlWarehouseConnectionInfoSetting = _organizationSettingFactory.GetSetting<ProvisionedAzureSqlWarehouseConnectionInfoSetting>(organizationId);
            var provisionedAzureSqlWarehouseConnectionInfo = azureSqlWarehouseConnectionInfoSetting.Value;

            // Authentication is always SQL here, which matches the user name and decrypted
            // password taken from the setting.
            var connectionInfo = new ProvisionedAzureSqlServerConnectionInfo
            {
                Server = provisionedAzureSqlWarehouseConnectionInfo.Server,
                ExternalServer = provisionedAzureSqlWarehouseConnectionInfo.ExternalServer,
                UserName = provisionedAzureSqlWarehouseConnectionInfo.UserName,
                Password = provisionedAzureSqlWarehouseConnectionInfo.EncryptedPassword.Decrypt(EncryptionSettingsProvider.KeyProvider),
                Authentication = AzureSqlAuthentication.Sql,
                AzureSqlWarehouseDatabaseType = provisionedAzureSqlWarehouseConnectionInfo.AzureSqlWarehouseDatabaseType,
                ElasticPoolName = provisionedAzureSqlWarehouseConnectionInfo.ElasticPoolName
            };
            return connectionInfo;
        }

        private readonly IOrganizationSettingFactory _organizationSettingFactory;
    }
}
