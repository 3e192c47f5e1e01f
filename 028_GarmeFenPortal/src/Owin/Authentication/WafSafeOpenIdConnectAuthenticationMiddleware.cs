/*
 * OpenID Connect middleware that behaves like its base except that each request's handler is
 * WafSafeOpenIdConnectAuthenticationHandler. Nonce cookie keys therefore use the sanitized hash
 * form. One logger, created at construction, is shared by all handlers.
 */
using System.Security.Cryptography;
using Microsoft.Owin.Logging;
using Microsoft.Owin.Security.Infrastructure;
using Microsoft.Owin.Security.OpenIdConnect;
using Owin;

namespace GarmeFen.Portal.Owin.Authentication
{
	public class WafSafeOpenIdConnectAuthenticationMiddleware : OpenIdConnectAuthenticationMiddleware
	{
		private readonly ILogger _logger;

		public WafSafeOpenIdConnectAuthenticationMiddleware(Microsoft.Owin.OwinMiddleware next, IAppBuilder app, OpenIdConnectAuthenticationOptions options)
			: base(next, app, options)
		{
			_logger = app.CreateLogger<OpenIdConnectAuthenticationMiddleware>();
		}

		protected override AuthenticationHandler<OpenIdConnectAuthenticationOptions> CreateHandler()
		{
			return new WafSafeOpenIdConnectAuthenticationHandler(_logger);
		}
	}
}
