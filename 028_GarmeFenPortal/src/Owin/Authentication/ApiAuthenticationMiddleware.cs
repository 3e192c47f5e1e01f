/*
 * Gates API-user authentication by request path. Requests the path rules reject go straight to the
 * next middleware, and the rest go through an authentication middleware that the subclass
 * supplies.
 */
using System.Threading.Tasks;
using Microsoft.Owin;
using Microsoft.Owin.Security.Infrastructure;

namespace GarmeFen.Portal.Owin.Authentication
{
    internal abstract class ApiAuthenticationMiddleware : OwinMiddleware
    {
        private readonly IOwinPaths _owinPaths;

        protected abstract OwinMiddleware CreateAuthenticationMiddleware();

        protected ApiAuthenticationMiddleware(OwinMiddleware next, IOwinPaths owinPaths) : base(next)
        {
            _owinPaths = owinPaths;
        }

        public override Task Invoke(IOwinContext context)
        {
            if (!_owinPaths.AllowsApiUserAuthentication(context)) return Next.Invoke(context);

            // The subclass builds a fresh middleware on every matching request.
            return CreateAuthenticationMiddleware().Invoke(context);
        }
    }
}
