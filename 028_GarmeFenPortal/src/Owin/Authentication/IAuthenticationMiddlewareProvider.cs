/*
 * Returns the OWIN middleware to place in front of the given next middleware.
 */
using Microsoft.Owin;
using Owin;

namespace GarmeFen.Portal.Owin.Authentication
{
    public interface IAuthenticationMiddlewareProvider
    {
        OwinMiddleware GetMiddleware(IAppBuilder app, OwinMiddleware next);
    }
}
