/*
 * Two public methods carry the data both ways: GetConnectionSettings reads a model server's state
 * into the screen model, and UpdateConnectionDetails writes a posted model back into the same
 * state objects in place. The cube half dispatches on four cube kinds in a fixed order:
 * ByoMultiDimensional, ProvisionedMultiDimensional, AzureAnalysisServices and None. Only the first
 * and third of these have editable settings. The warehouse half dispatches on four warehouse
 * kinds. For the two provisioned kinds, the server details are read from organization-level
 * providers on each read, so only the bulk copy batch size lives in the state. NewPassword is the
 * one rule shared by every password write.
 */
using GarmeFen.Core;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Core.Security;
using ObmeDor.UI.ModelServers;
using ObmeDor.UI.Models.ModelServer;
using ObmeDor.UI.Resources;
using ObmeDor.Warehouse.AzureSql;
using ObmeDor.Warehouse.MsSqlServer;
using Pelvazo.Security;
using Pelvazo.Text;
using Pelvazo.Web.Core.Models.DataSource;
using Pelvazo.Web.Core.Resources.DataSource;
using ConnectAsAccount = Pelvazo.Web.Core.Models.ConnectAsAccount;

namespace ObmeDor.UI.Controllers.Helper
{
    /// <summary>
    /// Maps a model server's state to the connection screen's model and back. The cube half goes through the portal's
    /// connection details adapter, as an OLAP data source's does (an Azure Analysis Services cube also carries its Entra
    /// app settings and its OAuth logins); the warehouse half fills the settings of the warehouse kind the state holds.
    /// Passwords go out masked and are written back only when the user changed them. Changing the kind of either half
    /// is the controller's work (ChangeCubeServerType / ChangeWarehouseServerType): here the state keeps its kinds.
    /// </summary>
    public class ModelServerConnectionAdapter : IModelServerConnectionAdapter
    {
        /// <summary>
        /// The portal's adapter that reads and writes an ordinary multidimensional cube's
        /// connection details.
        /// </summary>
        private readonly IConnectionDetailsAdapter _connectionDetailsAdapter;
        /// <summary>
        /// Only its user name is used, shown on the screen as the service account.
        /// </summary>
        private readonly IApplicationPoolUser _applicationPoolUser;
        /// <summary>
        /// Both providers return the server of the organization's provisioned warehouse; the state
        /// holds none of these details.
        /// </summary>
        private readonly IProvisionedAzureSqlConnectionInfoProvider _provisionedAzureSql;
        private readonly IProvisionedMsSqlServerConnectionInfoProvider _provisionedMsSql;

        public ModelServerConnectionAdapter(IConnectionDetailsAdapter connectionDetailsAdapter, IApplicationPoolUser applicationPoolUser,
            IProvisionedAzureSqlConnectionInfoProvider provisionedAzureSql, IProvisionedMsSqlServerConnectionInfoProvider provisionedMsSql)
        {
            _connectionDetailsAdapter = connectionDetailsAdapter;
            _applicationPoolUser = applicationPoolUser;
            _provisionedAzureSql = provisionedAzureSql;
            _provisionedMsSql = provisionedMsSql;
        }

        /// <summary>
        /// Name and description come from their default culture value and are null when the
        /// resource has none.
        /// </summary>
        public ModelServerClientConnectionSettingsModel GetConnectionSettings(ModellerResource<IModelServer> modelServerResource)
        {
            var state = modelServerResource.Data;
            // CubeServerType and the settings come from two Match calls over the same four cube
            // branches in the same order, so a ProvisionedMultiDimensional or None cube gets an
            // empty ClientConnectionSettingsModel.
            return new ModelServerClientConnectionSettingsModel
            {
                ResourceName = modelServerResource.Name?.DefaultCultureValue,
                ResourceDescription = modelServerResource.Description?.DefaultCultureValue,
                IsResourcePersisted = modelServerResource.IsPersisted,
                CubeServerType = state.Cube.Match(_ => CubeServerType.ByoMultiDimensional, _ => CubeServerType.ProvisionedMultiDimensional,
                    _ => CubeServerType.AzureAnalysisServices, _ => CubeServerType.None),
                AnalysisServicesSettings = state.Cube.Match(
                    analysisServices => AnalysisServicesSettings(analysisServices.ConnectionInfo),
                    _ => new ClientConnectionSettingsModel(),
                    azure => AzureSettings(azure.ConnectionInfo),
                    _ => new ClientConnectionSettingsModel()),
                WarehouseSettings = WarehouseSettings(modelServerResource, state.Warehouse),
            };
        }

        /// <summary>
        /// Each half is written only when the posted model carries it, so a null half leaves that
        /// part of the state as it was.
        /// </summary>
        public void UpdateConnectionDetails(IModelServerResource modelServerResource, ModelServerClientConnectionSettingsModel connectionSettingsModel)
        {
            var state = modelServerResource.Data;
            var cube = connectionSettingsModel.AnalysisServicesSettings;
            // A null cube part skips the cube half entirely, even for an Azure cube.
            if (cube != null)
            {
                // A ProvisionedMultiDimensional or None cube ignores the posted cube settings.
                state.Cube.Switch(
                    analysisServices =>
                    {
                        // Read before the portal adapter's update, which replaces the login kind,
                        // so the check below can put the stored one back.
                        var storedLogin = analysisServices.ConnectionInfo.ConnectAsAccount;
                        _connectionDetailsAdapter.UpdateConnectionDetails(analysisServices.ConnectionInfo, cube);
                        // A login kind shown as the service account (the screen has no choice for it) stays while that choice is kept.
                        if (storedLogin is not (AnalysisServicesLoginType.Domain or AnalysisServicesLoginType.SqlServerUsername or AnalysisServicesLoginType.AppPoolIdentity)
                            && cube.ConnectAsRadioValue == ConnectAsAccount.AppPoolServiceAccount)
                            analysisServices.ConnectionInfo.ConnectAsAccount = storedLogin;
                        // MaxParallel is handled outside the portal adapter, as on the way out,
                        // where AnalysisServicesSettings adds it after the adapter builds the
                        // model.
                        analysisServices.ConnectionInfo.MaxParallel = cube.MaxParallel;
                    },
                    _ => { },
                    azure => UpdateAzure(azure.ConnectionInfo, cube),
                    _ => { });
            }

            // When the warehouse half is missing, the cube half has already been written.
            var warehouse = connectionSettingsModel.WarehouseSettings;
            if (warehouse == null)
            {
                return;
            }

            // A case applies only when the state's kind and the posted settings part agree. For
            // example, if the state is MsSqlServer but only ByoAzureSqlSettings was posted, no
            // case matches and the warehouse stays unchanged, as it does for any other kind.
            switch (state.Warehouse)
            {
                case IMsSqlServerWarehouseServerState msSql when warehouse.MsSqlServerSettings is { } settings:
                    // A new info object is built from the posted fields only, with the stored
                    // password kept unless the posted one is marked dirty.
                    msSql.ConnectionInfo = new MsSqlServerServerConnectionInfo(settings.Server, settings.UserName,
                        NewPassword(settings.PasswordIsDirty, settings.Password, msSql.ConnectionInfo.Password), settings.Authentication);
                    msSql.BulkCopyBatchSize = settings.BulkCopyBatchSize;
                    break;
                case IByoAzureSqlWarehouseServerState azureSql when warehouse.ByoAzureSqlSettings is { } settings:
                    // The with expression starts from the stored info, so any fields the screen
                    // doesn't post keep their stored values.
                    azureSql.ConnectionInfo = azureSql.ConnectionInfo with
                    {
                        Server = settings.Server,
                        UserName = settings.UserName,
                        Password = NewPassword(settings.PasswordIsDirty, settings.Password, azureSql.ConnectionInfo.Password),
                        Authentication = settings.Authentication,
                        DefaultDatabase = settings.DefaultDatabase,
                    };
                    azureSql.BulkCopyBatchSize = settings.BulkCopyBatchSize;
                    break;
                // Provisioned kinds expose only the batch size; their server comes from the
                // organization's provider and isn't stored.
                case IProvisionedAzureSqlWarehouseServerState provisioned when warehouse.ProvisionedAzureSqlSettings is { } settings:
                    provisioned.BulkCopyBatchSize = settings.BulkCopyBatchSize;
                    break;
                case IProvisionedMsSqlServerWarehouseServerState provisioned when warehouse.ProvisionedMsSqlSettings is { } settings:
                    provisioned.BulkCopyBatchSize = settings.BulkCopyBatchSize;
                    break;
            }
        }

        /// <summary>
        /// Exactly one settings part is filled, matching Type, and passwords leave only as a mask;
        /// an unknown warehouse kind throws.
        /// </summary>
        private WarehouseSettingsModel WarehouseSettings(ModellerResource<IModelServer> resource, IWarehouseServerState warehouse)
        {
            switch (warehouse)
            {
                // The MsSqlServer part also carries the app pool user name beside the stored user
                // name.
                case IMsSqlServerWarehouseServerState msSql:
                    return new WarehouseSettingsModel
                    {
                        Type = WarehouseServerType.OnPremSql,
                        MsSqlServerSettings = new MicrosoftSqlServerWarehouseSettingsModel
                        {
                            Server = msSql.ConnectionInfo.Server,
                            Authentication = msSql.ConnectionInfo.Authentication,
                            AppPoolServiceAccount = _applicationPoolUser.UserName,
                            UserName = msSql.ConnectionInfo.UserName,
                            Password = msSql.ConnectionInfo.Password.ToPasswordMask(),
                            BulkCopyBatchSize = msSql.BulkCopyBatchSize,
                        },
                    };
                case IByoAzureSqlWarehouseServerState azureSql:
                    return new WarehouseSettingsModel
                    {
                        Type = WarehouseServerType.ByoAzureSql,
                        ByoAzureSqlSettings = new ByoAzureSqlWarehouseSettingsModel
                        {
                            Server = azureSql.ConnectionInfo.Server,
                            Authentication = azureSql.ConnectionInfo.Authentication,
                            UserName = azureSql.ConnectionInfo.UserName,
                            Password = azureSql.ConnectionInfo.Password.ToPasswordMask(),
                            BulkCopyBatchSize = azureSql.BulkCopyBatchSize,
                            DefaultDatabase = azureSql.ConnectionInfo.DefaultDatabase,
                        },
                    };
                case IProvisionedAzureSqlWarehouseServerState provisioned:
                    // The provisioned server's details are looked up by the resource's
                    // organization on every read rather than taken from the state.
                    var azureInfo = _provisionedAzureSql.GetConnectionInfo(new OrganizationId(resource.Organization.Id));
                    return new WarehouseSettingsModel
                    {
                        Type = WarehouseServerType.ProvisionedAzureSql,
                        ProvisionedAzureSqlSettings = new ProvisionedAzureSqlWarehouseSettingsModel
                        {
                            Server = azureInfo.Server,
                            AzureSqlWarehouseDatabaseType = azureInfo.AzureSqlWarehouseDatabaseType,
                            ElasticPoolName = azureInfo.ElasticPoolName,
                            BulkCopyBatchSize = provisioned.BulkCopyBatchSize,
                        },
                    };
                // Only the server name is shown, looked up per organization as for the Azure kind.
                case IProvisionedMsSqlServerWarehouseServerState provisioned:
                    return new WarehouseSettingsModel
                    {
                        Type = WarehouseServerType.ProvisionedMsSql,
                        ProvisionedMsSqlSettings = new ProvisionedMsSqlWarehouseSettingsModel
                        {
                            Server = _provisionedMsSql.GetConnectionInfo(new OrganizationId(resource.Organization.Id)).Server,
                            BulkCopyBatchSize = provisioned.BulkCopyBatchSize,
                        },
                    };
                // Only the four warehouse kinds above are mapped.
                default:
                    throw new ArgumentOutOfRangeException(nameof(warehouse));
            }
        }

        /// <summary>
        /// As the portal's adapter shows an OLAP data source, but the screen's three choices only: a login kind it has
        /// no choice for (the current user or a transient impersonation, a new server's default) shows as the service
        /// account, and saving keeps it unless another choice is made.
        /// </summary>
        private ClientConnectionSettingsModel AnalysisServicesSettings(AnalysisServicesServerConnectionInfo info)
        {
            // The portal adapter reads through ShownLogin, which maps the login kind to one of the
            // screen's choices and refuses writes.
            var model = _connectionDetailsAdapter.GetConnectionSettings(new ShownLogin(info));
            model.MaxParallel = info.MaxParallel;
            return model;
        }

        /// <summary>
        /// The app's own identity (managed identity) is the "service account" choice, the OAuth logins the two Azure
        /// user choices; the shared account's user name and password are the alternate account's.
        /// </summary>
        private ClientConnectionSettingsModel AzureSettings(AzureAnalysisServicesServerConnectionInfo info) =>
            new ClientConnectionSettingsModel
            {
                Server = info.Server,
                ConnectAsRadioValue = info.ConnectAsAccount switch
                {
                    AnalysisServicesLoginType.OAuthInteractive => ConnectAsAccount.AzureUserInteractive,
                    AnalysisServicesLoginType.OAuthUsernamePassword => ConnectAsAccount.AzureUserPassword,
                    AnalysisServicesLoginType.SharedAccount => ConnectAsAccount.AlternateAccount,
                    _ => ConnectAsAccount.AppPoolServiceAccount,
                },
                AppPoolServiceAccount = _applicationPoolUser.UserName,
                DomainUserName = info.UserName,
                Password = info.Password.ToPasswordMask(),
                RunQueryAsLoggedInUser = info.RunQueryAsCurrentUser,
                Timeout = info.Timeout,
                CacheQueryResults = info.CacheQueryResults,
                DefaultCatalog = info.DefaultCatalog,
                StorageEngine = info.StorageEngine,
                ShowHiddenObjects = info.ShowHiddenObjects,
                OverrideAppAuthentication = info.OverrideAppAuthentication,
                EnableEntraIdDirectoryAccess = info.EnableEntraIdDirectoryAccess,
                EntraIdTenant = info.EntraIdTenantId,
                EntraIdClientId = info.EntraIdClientId,
                EntraIdClientSecret = info.EntraIdClientSecret.ToPasswordMask(),
                DefaultQueryTimeout = QueryTimeoutProvider.DefaultQueryTimeout,
                CustomTimeoutDaysToReset = QueryTimeoutProvider.GracePeriodDaysLeft(),
            };

        /// <summary>
        /// The inverse of AzureSettings: each radio choice maps back to its login kind, and any
        /// other value, the service account included, becomes AppManagedIdentity.
        /// </summary>
        private static void UpdateAzure(AzureAnalysisServicesServerConnectionInfo info, ClientConnectionSettingsModel model)
        {
            info.Server = model.Server;
            info.ConnectAsAccount = model.ConnectAsRadioValue switch
            {
                ConnectAsAccount.AzureUserInteractive => AnalysisServicesLoginType.OAuthInteractive,
                ConnectAsAccount.AzureUserPassword => AnalysisServicesLoginType.OAuthUsernamePassword,
                ConnectAsAccount.AlternateAccount => AnalysisServicesLoginType.SharedAccount,
                _ => AnalysisServicesLoginType.AppManagedIdentity,
            };
            info.UserName = model.DomainUserName;
            // An untouched masked password keeps the stored one.
            info.Password = NewPassword(model.PasswordIsDirty, model.Password, info.Password);
            info.RunQueryAsCurrentUser = model.RunQueryAsLoggedInUser;
            // A negative timeout is stored as 0, so -30 becomes 0; zero and positive values pass
            // through as posted.
            info.Timeout = Math.Max(model.Timeout, 0);
            info.CacheQueryResults = model.CacheQueryResults;
            info.DefaultCatalog = model.DefaultCatalog;
            info.ShowHiddenObjects = model.ShowHiddenObjects;
            info.OverrideAppAuthentication = model.OverrideAppAuthentication;
            info.EnableEntraIdDirectoryAccess = model.EnableEntraIdDirectoryAccess;
            info.EntraIdTenantId = model.EntraIdTenant;
            info.EntraIdClientId = model.EntraIdClientId;
            // The secret goes out masked like a password: a value still holding the mask is the stored one.
            info.EntraIdClientSecret = model.EntraIdClientSecret.RemovePasswordMask().IsNullOrEmpty() && model.EntraIdClientSecret.IsNotEmpty()
                ? info.EntraIdClientSecret
                : model.EntraIdClientSecret;
        }

        /// <summary>The connection details as the screen reads them: only the login kind is mapped.</summary>
        private class ShownLogin : IAnalysisServicesConnectionDetailsStore
        {
            /// <summary>
            /// The real connection info; every read passes through to it.
            /// </summary>
            private readonly AnalysisServicesServerConnectionInfo _info;

            public ShownLogin(AnalysisServicesServerConnectionInfo info) => _info = info;

            /// <summary>
            /// The only property whose value differs from the stored info.
            /// </summary>
            public AnalysisServicesLoginType ConnectAsAccount
            {
                // Domain and SqlServerUsername show as themselves; any other kind, AppPoolIdentity
                // included, shows as AppPoolIdentity, the screen's service account choice.
                get => _info.ConnectAsAccount is AnalysisServicesLoginType.Domain or AnalysisServicesLoginType.SqlServerUsername
                    ? _info.ConnectAsAccount
                    : AnalysisServicesLoginType.AppPoolIdentity;
                // The view is read-only: a caller writing through it gets NotSupportedException,
                // so it can only feed the read path.
                set => throw new NotSupportedException();
            }

            public string Server { get => _info.Server; set => throw new NotSupportedException(); }
            /// <summary>
            /// Getter-only, passed through as stored.
            /// </summary>
            public IImpersonationCredentials ImpersonationCredentials => _info.ImpersonationCredentials;
            public bool RunQueryAsCurrentUser { get => _info.RunQueryAsCurrentUser; set => throw new NotSupportedException(); }
            public int Timeout { get => _info.Timeout; set => throw new NotSupportedException(); }
            public bool CacheQueryResults { get => _info.CacheQueryResults; set => throw new NotSupportedException(); }
            public string DefaultCatalog { get => _info.DefaultCatalog; set => throw new NotSupportedException(); }
            public bool ShowHiddenObjects { get => _info.ShowHiddenObjects; set => throw new NotSupportedException(); }
            public StorageEngine StorageEngine { get => _info.StorageEngine; set => throw new NotSupportedException(); }
            public ServerEdition ServerEdition { get => _info.ServerEdition; set => throw new NotSupportedException(); }
        }

        /// <summary>
        /// The dirty flag decides. When set, the posted value is taken even if empty; otherwise the
        /// stored one stays, so a masked value posted with the flag unset keeps the stored
        /// password.
        /// </summary>
        private static string NewPassword(bool isDirty, string posted, string stored) => isDirty ? posted : stored;
    }
}
