/*
 * Extension helpers the middleware share for checking authentication, spotting XHR requests and
 * redirecting within the application's base path.
 */
using Serilog;
using System.Web;
using Microsoft.Owin;

namespace GarmeFen.Portal.Owin
{
    public static class OwinContextExtensions
    {
        private const string ReturnUrlKey = "returnUrl";
        private const string XRequestedWith = "X-Requested-With";
        private const string XmlHttpRequest = "XMLHttpRequest";

        public static bool IsAuthenticated(this IOwinContext context)
        {
            // The user is null-checked first, so a context with no principal returns false instead
            // of throwing.
            return context.Authentication.User != null && context.Authentication.User.Identity.IsAuthenticated;
        }

        public static void RedirectToAppPath(this IOwinContext context, string path)
        {
            // Prefixing PathBase keeps the redirect inside the app when it is hosted under a
            // virtual path; PathBase /portal plus /Admin/Initialization gives
            // /portal/Admin/Initialization.
            var appPath = context.Request.PathBase + path;

            Serilog.Log.Debug("Redirecting to {Url} from {OriginalUrl} in Owin context", appPath, context.Request.Uri);

            context.Response.Redirect(appPath);
        }

        public static void RedirectToAppPath(this IOwinContext context, string path, QueryString queryString)
        {
            // ToUriComponent supplies the leading ? and the escaped value, giving for example
            // /portal/Admin/Upgrade?returnUrl=<escaped absolute URI>.
            var appPath = context.Request.PathBase + path + queryString.ToUriComponent();

            Serilog.Log.Debug("Redirecting to {Url} from {OriginalUrl} in Owin context", appPath, context.Request.Uri);

            context.Response.Redirect(appPath);
        }

        public static QueryString CreateReturnUrlQueryString(this IOwinRequest request)
        {
            return new QueryString(ReturnUrlKey, request.Uri.AbsoluteUri);
        }

        public static bool RequestedWithXhr(this IOwinContext context)
        {
            // The header value must equal XMLHttpRequest exactly, case included; a missing header
            // returns false.
            return context.Request.Headers.ContainsKey(XRequestedWith)
                && context.Request.Headers[XRequestedWith] == XmlHttpRequest;
        }
    }
}
