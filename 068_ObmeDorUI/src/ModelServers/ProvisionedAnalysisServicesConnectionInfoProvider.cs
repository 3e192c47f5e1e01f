/*
 * Supplies each organization's provisioned Analysis Services connection details. On first use it
 * reads the organization setting, decrypts its password and caches the result per organization.
 * When an organization's settings change and the changed list includes the provisioned cube key,
 * its cache entry is dropped, so the next request reloads it. Start publishes this instance
 * through the static Instance property, which stays null until Start runs.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using Autofac.AttributeExtensions;
using GarmeFen.Core;
using GarmeFen.Core.Persistence.Sql;
using GarmeFen.Core.Security;
using GarmeFen.Core.Settings;
using GarmeFen.Core.Settings.New;
using Pelvazo.Cryptography;
using Pelvazo.DependencyInjection;
using ObmeDor.Ssas.Common;
using Log = Serilog.Log;

namespace ObmeDor.UI.ModelServers;

[SingleInstance(As = new[] { typeof(IProvisionedAnalysisServicesConnectionInfoProvider),
    typeof(IOrganizationSettingsChangedObserver), typeof(IStartable) })]
internal class ProvisionedAnalysisServicesConnectionInfoProvider : IProvisionedAnalysisServicesConnectionInfoProvider, IOrganizationSettingsChangedObserver, IStartable
{
    private readonly IOrganizationSettingFactory _organizationSettingFactory;
    private readonly IKeyProvider _keyProvider;
    // Keyed by organization; an entry lives until a matching settings change removes it.
    private readonly ConcurrentDictionary<OrganizationId,IAnalysisServicesServerConnectionInfo> _connections =
        new ConcurrentDictionary<OrganizationId, IAnalysisServicesServerConnectionInfo>();
        

    public ProvisionedAnalysisServicesConnectionInfoProvider(
        IOrganizationSettingFactory organizationSettingFactory,
        IKeyProvider keyProvider)
    {
        _organizationSettingFactory = organizationSettingFactory;
        _keyProvider = keyProvider;
    }

    public static IProvisionedAnalysisServicesConnectionInfoProvider Instance { get; private set; }

    public void Start()
    {
        Instance = this;
    }

    public IAnalysisServicesServerConnectionInfo GetConnectionInfo(OrganizationId organizationId)
    {
        // GetOrAdd can run LoadConnectionInfo more than once when two threads miss the same key.
        // Only one result is stored, and both threads get that result.
        return _connections.GetOrAdd(organizationId, LoadConnectionInfo);
    }

    private IAnalysisServicesServerConnectionInfo LoadConnectionInfo(OrganizationId organizationId)
    {
        Log.Logger.ForContext("OrganizationId",organizationId)
            .Debug("Reading provisioned cube connection info setting");
        // Each load decrypts the stored password with the injected key provider, so the cached
        // record holds the plain password.
        var connection = _organizationSettingFactory.GetSetting<ProvisionedCubeConnectionInfoSetting>(organizationId).Value;
        return new ProvisionedAnalysisServicesConnectionInfo(connection.Server, connection.UserName,
            connection.EncryptedPassword.Decrypt(_keyProvider));
    }

    public void OnNext(OrganizationId organizationId,IList<string> changedSettings)
    {
        // Changes to other settings keep the cached entry. TryRemove on an organization that is
        // not cached does nothing.
        if (changedSettings.Contains(ProvisionedCubeConnectionInfoSetting.ProvisionedCubeConnectionInfoKey))
        {
            _connections.TryRemove(organizationId, out _);
        }

    }

    private record ProvisionedAnalysisServicesConnectionInfo(
        string Server,
        string UserName,
        string Password) : IAnalysisServicesServerConnectionInfo
    {
        public AnalysisServicesLoginType ConnectAsAccount => AnalysisServicesLoginType.TransientImpersonation;
        public AnalysisServicesServerType ServerType => AnalysisServicesServerType.Service;
        // The members 089's IAnalysisServicesServerConnectionInfo also asks for: the account above as the
        // impersonated one; the storage engine is read from the server details, the query options keep defaults.
        public Pelvazo.Security.IImpersonationCredentials ImpersonationCredentials => new Pelvazo.Security.TransientImpersonationCredentials(UserName, Password);
        /// <summary>
        /// LoadConnectionInfo sets none of these init properties, so every loaded record keeps the
        /// defaults: Timeout 0, an empty catalog and all flags false.
        /// </summary>
        public GarmeFen.Core.Resources.DataSources.StorageEngine StorageEngine { get; init; }
        public int Timeout { get; init; }
        public string DefaultCatalog { get; init; } = "";
        public bool RunQueryAsCurrentUser { get; init; }
        public bool CacheQueryResults { get; init; }
        public bool ShowHiddenObjects { get; init; }
    }
}
