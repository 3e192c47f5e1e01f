/*
 * Action filter for classes or methods that adds a cookie named "download" to the response before
 * the action runs.
 */
using System;
using System.Web;
using System.Web.Mvc;

namespace Pelvazo.Web.Core.Api.Controllers
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method)]
    public sealed class DownloadAttribute : ActionFilterAttribute
    {
        private const string CookieName = "download";

        public override void OnActionExecuting(ActionExecutingContext filterContext)
        {
            // The cookie is created without a value, so only its presence carries meaning.
            filterContext.HttpContext.Response.AppendCookie(
                new HttpCookie(CookieName));
        }
    }
}
