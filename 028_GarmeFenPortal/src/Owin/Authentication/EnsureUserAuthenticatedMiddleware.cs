/*
 * Stops unauthenticated requests on paths that need a user. Anonymous-allowed or authenticated
 * requests pass on. A request with the Force-Use-Auth-Credentials header throws
 * NotAuthenticatedException instead of being redirected. API requests outside the entry path go to
 * the current mechanism's web API handler when it can take them, and the rest are redirected to
 * login.
 */
using System.Threading.Tasks;
using Microsoft.Owin;
using GarmeFen.Portal.Helpers;
using GarmeFen.Portal.Helpers.Authentication;
using Pelvazo.Text;

namespace GarmeFen.Portal.Owin.Authentication
{
    public class EnsureUserAuthenticatedMiddleware : IPelvazoOwinMiddleware
    {
        private readonly IOwinPaths _owinPaths;
        private readonly IAuthenticationMechanismProvider _authenticationMechanismProvider;

        public EnsureUserAuthenticatedMiddleware(IOwinPaths owinPaths, IAuthenticationMechanismProvider authenticationMechanismProvider)
        {
            _owinPaths = owinPaths;
            _authenticationMechanismProvider = authenticationMechanismProvider;
        }

        public async Task Invoke(IOwinContext context, System.Func<Task> next)
        {
            if (_owinPaths.IsAnonymousAllowed(context) || context.IsAuthenticated())
            {
                await next();
            }
            else if (context.Request.Headers.ContainsKey("Force-Use-Auth-Credentials"))
            {
                throw new NotAuthenticatedException();
            }
            else if ((_owinPaths.IsWebApiRoute(context) || _owinPaths.AllowsApiUserAuthentication(context)) &&
                     !_owinPaths.IsEntryPath(context) && _authenticationMechanismProvider.AuthenticationMechanism.CanHandleWebApiUnauthenticated)
            {
                //WebApi
                WebApiUnauthenticated(context);
            }
            else
            {
                RedirectToLogin(context);
            }
        }

        private void WebApiUnauthenticated(IOwinContext context)
        {
            _authenticationMechanismProvider.AuthenticationMechanism.HandleWebApiUnauthenticated(context);
        }

        private static void RedirectToLogin(IOwinContext context)
        {
            context.RedirectToAppPath("/User/Login?returnUrl=" + context.Request.Uri.AbsoluteUri.EncodeForUriQuery());
        }
    }
}
