/*
 * Decides which WAMP operations a data-source connection may perform. Registering is allowed for
 * any procedure, and publishing and subscribing are refused for any topic. Calls are allowed only
 * for the procedure names listed in CanCall.
 */
using Pelvazo.Wamp.Authentication;
using Pelvazo.Reflection;
using ObmeDor.UI.DataSource.Proxy;
using Pelvazo.DataSourceProcess.Host.Api.Proxies;
using Pelvazo.DataSource.MYOB.Api;
using Pelvazo.DataSource.PelvazoDataSource.Api;
using Pelvazo.DataSource.SageX3.Api;

namespace ObmeDor.UI.DataSource;

public class DataSourceAuthorizer : IAuthorizer
{
    public bool CanRegister(string procedure) => true;

    /// <summary>
    /// The proxy arms match by prefix, so any procedure whose name begins with a listed interface
    /// name passes, such as "ICacheProxy" followed by a method suffix. The realm-wide clear passes
    /// only while the modeller switch is enabled. Anything else passes only if it equals
    /// ClearRegistrationsByAuthRole exactly. The first StartsWith dereferences procedure, so the
    /// name must not be null.
    /// </summary>
    public bool CanCall(string procedure) =>
        procedure switch
        {
            _ when procedure.StartsWith(nameof(ILogLevelSwitchProxy)) => true,
            _ when procedure.StartsWith(nameof(ILoggerProxy)) => true,
            _ when procedure.StartsWith(nameof(ICacheProxy)) => true,
            _ when procedure.StartsWith(nameof(IStoredFileStreamProxy)) => true,
            _ when procedure.StartsWith(nameof(IHasPelvazoDatabaseConnectionDetailsProxy)) => true,
            _ when procedure.StartsWith(nameof(IHasMyoboAuthAppProxy)) => true,
            _ when procedure.StartsWith(nameof(IOAuthAccessTokenStoreProxy)) => true,
            _ when procedure.StartsWith(nameof(IOAuthMultipleAccessTokenStoreProxy)) => true,
            _ when procedure.StartsWith(nameof(ISchemaDependenciesProxy)) => true,
            _ when procedure.StartsWith(nameof(ISageX3CloudOAuthTokensProxy)) => true,
            _ when ModellerSwitch.EnableDataSourceWampKillAllPermissions.Enabled
                && procedure == Pelvazo.Wamp.Authentication.Authorizer.SessionManagementProcedures.ClearRegistrationsOnRealm => true,
            _ => procedure == Pelvazo.Wamp.Authentication.Authorizer.SessionManagementProcedures.ClearRegistrationsByAuthRole
        };

    public bool CanPublish(string topicUri) => false;

    public bool CanSubscribe(string topicUri) => false;
}
