/*
 * Turns an exception from an action into a plain-text response with status 500 that carries the
 * exception's technical message, one entry per line. The base handler runs first, and then the
 * response is cleared and rewritten.
 */
using System;
using System.Web.Mvc;
using Pelvazo.Exceptions;

namespace GarmeFen.Portal.Controllers;

[AttributeUsage(AttributeTargets.Method | AttributeTargets.Class)]
public sealed class ShowTechnicalErrorAttribute : HandleErrorAttribute
{
    public override void OnException(ExceptionContext filterContext)
    {
        base.OnException(filterContext);

        string techDetail = filterContext.Exception.GetTechnicalMessage(Environment.NewLine);
        filterContext.ExceptionHandled = true;
        filterContext.HttpContext.Response.Clear();
        // This stops IIS from replacing the body with its own error page.
        filterContext.HttpContext.Response.TrySkipIisCustomErrors = true;
        filterContext.HttpContext.Response.ContentType = "text/plain";
        filterContext.HttpContext.Response.StatusCode = 500;
        filterContext.HttpContext.Response.Write(techDetail);
    }
}
