/*
 * Wraps the sign-in pipeline and turns three OpenID Connect protocol errors into a logged warning
 * and a redirect to the application root: access denied, server error and temporarily unavailable.
 * Every other exception propagates.
 */
using Microsoft.IdentityModel.Protocols.OpenIdConnect;
using Microsoft.Owin;
using Serilog;
using System.Threading.Tasks;

namespace GarmeFen.Portal.Owin.Authentication
{
    public class OpenIdErrorHandlingMiddleware : OwinMiddleware
    {
        private readonly ILogger _log;

        public OpenIdErrorHandlingMiddleware(OwinMiddleware innerMiddleware, ILogger log) : base(innerMiddleware)
        {
            _log = log;
        }

        public override async Task Invoke(IOwinContext context)
        {
            try
            {
                await Next.Invoke(context);
            }
            catch (OpenIdConnectProtocolException ex) when (ex.Message == OpenIdConnectErrorCodes.AccessDenied
                                                         || ex.Message == OpenIdConnectErrorCodes.ServerError
                                                         || ex.Message == OpenIdConnectErrorCodes.TemporarilyUnavailable)
            {
                _log.Warning(ex, "OpenId authentication error: {OpenIdError}", ex.Message);
                context.RedirectToAppPath("/");
            }
        }

        public OwinMiddleware InnerMiddleware => Next;
    }
}
