/*
 * Builds a provisioned SQL Server warehouse connection for an organization from its organization
 * setting, carrying both the server and the external server names. Unlike the Analysis Services
 * provider, nothing is cached: each call reads the setting again. The password is decrypted with
 * the static EncryptionSettingsProvider key provider rather than an injected one.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Core;
using GarmeFen.Core.Persistence.Sql;
using GarmeFen.Core.Security;
using GarmeFen.Core.Settings.New;
using Pelvazo.Cryptography;
using ObmeDor.Warehouse.MsSqlServer;

namespace ObmeDor.UI.ModelServers;

[SingleInstance(As = new[] { typeof(IProvisionedMsSqlServerConnectionInfoProvider) })]
internal class ProvisionedMsSqlServerConnectionInfoProvider : IProvisionedMsSqlServerConnectionInfoProvider
{
    private readonly IOrganizationSettingFactory _organizationSettingFactory;

    public ProvisionedMsSqlServerConnectionInfoProvider(IOrganizationSettingFactory organizationSettingFactory)
    {
        _organizationSettingFactory = organizationSettingFactory;
    }

    public MsSqlServerProvisionedServerConnectionInfo GetConnectionInfo(OrganizationId organizationId)
    {
        var connection = _organizationSettingFactory.GetSetting<ProvisionedMsSqlServerWarehouseConnectionInfoSetting>(organizationId).Value;
        return new MsSqlServerProvisionedServerConnectionInfo(connection.Server,
              connection.ExternalServer, connection.UserName, 
            connection.EncryptedPassword.Decrypt(EncryptionSettingsProvider.KeyProvider));
    }
}
