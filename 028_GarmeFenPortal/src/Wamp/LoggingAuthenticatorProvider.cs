using System.Collections.Generic;
using Autofac.AttributeExtensions;
using Pelvazo.DataSourceProcess.Api.Realms;
using Pelvazo.Wamp.Authentication;
using Pelvazo.Web.Core;

namespace GarmeFen.Portal.Wamp
{
    /// <summary>
    /// Authenticates sessions joining the "logging" realm: the portal's logging channel with the callee
    /// token (it registers the logger callees), data-source processes with the caller token (they only call).
    /// </summary>
    [SingleInstance(AsImplementedInterfaces = false)]
    public class LoggingAuthenticatorProvider : ISessionAuthenticatorProvider
    {
        private readonly IWampRouterAuthenticationTokens _routerAuthenticationTokens;

        public LoggingAuthenticatorProvider(IWampRouterAuthenticationTokens routerAuthenticationTokens)
        {
            _routerAuthenticationTokens = routerAuthenticationTokens;
        }

        public bool SupportsRealm(string realm) => realm == DataSourceRealms.Logging;

        public ISessionAuthenticator Create(IClientDetails client)
        {
            if (!client.SupportsTokenAuthentication)
                throw new AuthenticationException("No authentication token provided");

            return new MultipleTokenAuthenticator(new List<AuthenticationDetails>
            {
                new AuthenticationDetails(_routerAuthenticationTokens.LoggingCallee, new PermissiveAuthorizer(), AuthenticationRoles.LoggingCallee),
                new AuthenticationDetails(_routerAuthenticationTokens.LoggingCaller, new CallOnlyAuthorizer(), AuthenticationRoles.LoggingCaller)
            });
        }
    }
}
