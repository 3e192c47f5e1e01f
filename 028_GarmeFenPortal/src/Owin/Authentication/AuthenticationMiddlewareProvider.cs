/*
 * Chooses the authentication middleware for the configured protocol. It finds the first registered
 * factory that serves that protocol and lets it build the middleware around the next one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Owin;
using GarmeFen.Core.Security;
using IAppBuilder = Owin.IAppBuilder;

namespace GarmeFen.Portal.Owin.Authentication
{
    public class AuthenticationMiddlewareProvider : IAuthenticationMiddlewareProvider
    {
        private readonly ISecurityConfiguration _securityConfiguration;
        private readonly IEnumerable<IAuthenticationMiddlewareFactory> _factories;

        public AuthenticationMiddlewareProvider(ISecurityConfiguration securityConfiguration,
            IEnumerable<IAuthenticationMiddlewareFactory> factories)
        {
            _securityConfiguration = securityConfiguration;
            _factories = factories;
        }

        public OwinMiddleware GetMiddleware(IAppBuilder app, OwinMiddleware next)
        {
            // The protocol is read on every call. If no factory matches, the call throws instead
            // of passing the request on unauthenticated.
            var factory = _factories.FirstOrDefault(f => f.Protocol == _securityConfiguration.AuthenticationProtocol)
                          ??
                          throw new InvalidOperationException(
                              $"No authentication provider for {_securityConfiguration.AuthenticationProtocol}");
            return factory.Create(app, next);
        }
    }
}
