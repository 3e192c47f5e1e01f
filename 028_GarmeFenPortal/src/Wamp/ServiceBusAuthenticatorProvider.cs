/*
 * Authenticates sessions that join the service-bus realm using the router's service-bus token.
 * SupportsRealm selects the realm by exact string comparison. Create runs for each joining client:
 * it refuses clients that cannot do token authentication and otherwise builds a
 * TokenAuthenticator.
 */
using Autofac.AttributeExtensions;
using Pelvazo.DataSourceProcess.Api.Realms;
using Pelvazo.Wamp.Authentication;
using Pelvazo.Web.Core;

namespace GarmeFen.Portal.Wamp
{
    /// <summary>
    /// Authenticates sessions joining the "servicebus" realm (the portal's service bus, which routes
    /// through the router with the router authentication token).
    /// </summary>
    [SingleInstance(AsImplementedInterfaces = false)]
    public class ServiceBusAuthenticatorProvider : ISessionAuthenticatorProvider
    {
        private readonly IWampRouterAuthenticationTokens _routerAuthenticationTokens;

        public ServiceBusAuthenticatorProvider(IWampRouterAuthenticationTokens routerAuthenticationTokens)
        {
            _routerAuthenticationTokens = routerAuthenticationTokens;
        }

        public bool SupportsRealm(string realm) => realm == DataSourceRealms.ServiceBus;

        public ISessionAuthenticator Create(IClientDetails client)
        {
            // Refused clients get an exception here, before any authenticator object is built.
            if (!client.SupportsTokenAuthentication)
                throw new AuthenticationException("No authentication token provided");

            // Every session authenticated here gets the ServiceBus role, and a
            // PermissiveAuthorizer is its authorizer.
            return new TokenAuthenticator(_routerAuthenticationTokens.ServiceBusAuthentication, new PermissiveAuthorizer(), AuthenticationRoles.ServiceBus);
        }
    }
}
