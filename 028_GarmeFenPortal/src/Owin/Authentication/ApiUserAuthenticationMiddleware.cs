/*
 * Supplies the inner middleware that ApiAuthenticationMiddleware builds: basic authentication
 * whose credentials are checked by the injected API user authenticator.
 */
using Microsoft.Owin;

namespace GarmeFen.Portal.Owin.Authentication;

internal class ApiUserAuthenticationMiddleware : ApiAuthenticationMiddleware
{
    private readonly IApiUserAuthenticator apiUserAuthenticator;

    public ApiUserAuthenticationMiddleware(OwinMiddleware next, IOwinPaths owinPaths, IApiUserAuthenticator apiUserAuthenticator) : base(next, owinPaths)
    {
        this.apiUserAuthenticator = apiUserAuthenticator;

    }

    protected override OwinMiddleware CreateAuthenticationMiddleware()
    {
        return new BasicAuthenticationMiddleware(Next, new BasicAuthenticationOptions(apiUserAuthenticator));
    }
}
