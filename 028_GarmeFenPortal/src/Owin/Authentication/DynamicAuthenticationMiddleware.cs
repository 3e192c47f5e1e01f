/*
 * Resolves the authentication middleware on each request through the provider, so the configured
 * protocol is looked up every time. While persistence is upgrading, requests go straight to the
 * next middleware without authentication.
 */
using System.Threading.Tasks;
using Microsoft.Owin;
using GarmeFen.Core.Initialization;
using IAppBuilder = Owin.IAppBuilder;

namespace GarmeFen.Portal.Owin.Authentication
{
    public class DynamicAuthenticationMiddleware : OwinMiddleware
    {
        private readonly IAppBuilder _app;
        private readonly IAuthenticationMiddlewareProvider _middlewareProvider;
        private readonly AppStartupStatus _appStartupStatus;

        public DynamicAuthenticationMiddleware(OwinMiddleware next, IAppBuilder app,
            IAuthenticationMiddlewareProvider middlewareProvider, AppStartupStatus appStartupStatus) : base(next)
        {
            _app = app;
            _middlewareProvider = middlewareProvider;
            _appStartupStatus = appStartupStatus;
        }

        public override Task Invoke(IOwinContext context)
        {
            if (_appStartupStatus.Status == InitializationStatus.PersistenceUpgrading) return Next.Invoke(context);
            // The chosen middleware wraps Next, so after authenticating it continues the pipeline
            // itself.
            var middleware = _middlewareProvider.GetMiddleware(_app, Next);
            return middleware.Invoke(context);
        }
    }
}
