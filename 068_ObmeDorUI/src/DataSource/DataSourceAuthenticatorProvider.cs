using System.Collections.Generic;
using Autofac.AttributeExtensions;
using Pelvazo.DataSourceProcess.Api.Realms;
using Pelvazo.Wamp.Authentication;
using Pelvazo.Web.Core;

namespace ObmeDor.UI.DataSource;

/// <summary>
/// Builds the authenticator for sessions joining a data source process's realm ("DataSource.{id}"): the modeller
/// joins with the shared consumer token; the process itself is handed only its realm id, which it presents as its
/// token, and may then call just what <see cref="DataSourceAuthorizer"/> allows.
/// </summary>
[SingleInstance(AsImplementedInterfaces = false)]
public class DataSourceAuthenticatorProvider : ISessionAuthenticatorProvider
{
    private readonly IWampRouterAuthenticationTokens _routerAuthenticationToken;

    public DataSourceAuthenticatorProvider(IWampRouterAuthenticationTokens routerAuthenticationToken)
    {
        _routerAuthenticationToken = routerAuthenticationToken;
    }

    public bool SupportsRealm(string realm) => DataSourceRealms.IsDataSourceRealm(realm);

    public ISessionAuthenticator Create(IClientDetails client)
    {
        if (!client.SupportsTokenAuthentication)
            throw new AuthenticationException("No authentication token provided");

        var dataSourceRealmId = client.Realm.Substring(client.Realm.IndexOf('.') + 1);
        return new MultipleTokenAuthenticator(new List<AuthenticationDetails>
        {
            new(_routerAuthenticationToken.DataSourceConsumer, new PermissiveAuthorizer(), AuthenticationRoles.DataSourceConsumer),
            new(dataSourceRealmId, new DataSourceAuthorizer(), AuthenticationRoles.DataSource)
        });
    }
}
