/*
 * Creates OWIN middleware from the app builder and the next middleware in the chain.
 */
using Microsoft.Owin;
using Owin;

namespace GarmeFen.Portal.Owin.Authentication
{
    public interface IDynamicMiddlewareFactory
    {
        OwinMiddleware Create(IAppBuilder app, OwinMiddleware next);
    }
}
