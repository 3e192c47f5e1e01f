/*
 * Supplies the OpenID Connect middleware for that protocol by passing the app, the next middleware
 * and the configured issuer URL to the common OpenID factory. This class only picks the issuer and
 * delegates the rest.
 */
namespace GarmeFen.Portal.Owin.Authentication
{
    using Autofac.AttributeExtensions;
    using global::Owin;
    using Microsoft.Owin;
    using GarmeFen.Core.Security;

    [SingleInstance(As = [typeof(IAuthenticationMiddlewareFactory)])]
    public class OpenIdConnectMiddlewareFactory : IAuthenticationMiddlewareFactory
    {
        private readonly ISecurityConfiguration _securityConfiguration;

        private readonly ICommonOpenIdMiddlewareFactory _commonOpenIdMiddlewareFactory;

        public OpenIdConnectMiddlewareFactory(ISecurityConfiguration securityConfiguration, ICommonOpenIdMiddlewareFactory commonOpenIdMiddlewareFactory)
        {
            this._securityConfiguration = securityConfiguration;
            _commonOpenIdMiddlewareFactory = commonOpenIdMiddlewareFactory;
        }
        public AuthenticationProtocol Protocol => AuthenticationProtocol.OpenIdConnect;

        /// <summary>
        /// The issuer URL is read from configuration on every call, so each created middleware uses
        /// the value current at that moment.
        /// </summary>
        public OwinMiddleware Create(IAppBuilder app, OwinMiddleware next) => _commonOpenIdMiddlewareFactory.Create(app, next, this._securityConfiguration.OpenIdConnectIssuerUrl);
    }
}
