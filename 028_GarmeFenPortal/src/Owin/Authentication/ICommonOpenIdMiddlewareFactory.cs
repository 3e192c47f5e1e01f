/*
 * Creates OWIN middleware in front of the next one, like the dynamic factory, but also takes an
 * authority string.
 */
using Microsoft.Owin;
using Owin;

namespace GarmeFen.Portal.Owin.Authentication
{
    public interface ICommonOpenIdMiddlewareFactory
    {
        OwinMiddleware Create(IAppBuilder app, OwinMiddleware next, string authority);
    }
}
