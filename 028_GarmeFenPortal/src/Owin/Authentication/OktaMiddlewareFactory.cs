/*
 * Registers Okta as an authentication protocol and builds its middleware by delegating to the
 * shared OpenID Connect factory. It passes the configured OpenID Connect issuer URL as the
 * authority. Nothing Okta-specific is added beyond that choice of authority.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Core.Security;
using Owin;

namespace GarmeFen.Portal.Owin.Authentication
{
	[SingleInstance(As = new[] { typeof(IAuthenticationMiddlewareFactory) })]
	public class OktaMiddlewareFactory : IAuthenticationMiddlewareFactory, IDynamicMiddlewareFactory
	{
		private readonly ISecurityConfiguration _securityConfiguration;
		private readonly ICommonOpenIdMiddlewareFactory _commonOpenIdMiddlewareFactory;

		public OktaMiddlewareFactory(
			ISecurityConfiguration securityConfiguration, 
			ICommonOpenIdMiddlewareFactory commonOpenIdMiddlewareFactory)
		{
			_securityConfiguration = securityConfiguration;
			_commonOpenIdMiddlewareFactory = commonOpenIdMiddlewareFactory;
		}

		// Being virtual, a subclass can report another protocol while reusing the same Create.
		public virtual AuthenticationProtocol Protocol => AuthenticationProtocol.Okta;

		public Microsoft.Owin.OwinMiddleware Create(IAppBuilder app, Microsoft.Owin.OwinMiddleware next)
		{
			return _commonOpenIdMiddlewareFactory.Create(app, next, _securityConfiguration.OpenIdConnectIssuerUrl);
		}
	}
}
