/*
 * OWIN authentication middleware whose per-request handler is an SsoApiUserAuthenticationHandler
 * built from the API user authenticator and paths in its options.
 */
using Microsoft.Owin;
using Microsoft.Owin.Security.Infrastructure;

namespace GarmeFen.Portal.Owin.Authentication;

internal class SsoApiUserAuthenticationMiddleware : AuthenticationMiddleware<SsoApiUserAuthenticationOptions>
{
    public SsoApiUserAuthenticationMiddleware(OwinMiddleware next, SsoApiUserAuthenticationOptions options) : base(next, options)
    {
    }

    protected override AuthenticationHandler<SsoApiUserAuthenticationOptions> CreateHandler()
    {
        return new SsoApiUserAuthenticationHandler(Options.ApiUserAuthenticator, Options.OwinPaths);
    }
}
