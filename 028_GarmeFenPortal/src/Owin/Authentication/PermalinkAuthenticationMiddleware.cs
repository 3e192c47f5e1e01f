/*
 * Signs a request in as a permalink identity when it carries a permalink id, then always continues
 * the pipeline. The id comes from the X-PermalinkId header for any method, or, for GET only, from
 * route data or the linkId query value. An id that yields no identity leaves the current user
 * untouched.
 */
using System.Security.Claims;
using System.Threading.Tasks;
using Microsoft.Owin;
using GarmeFen.Core.Security;
using Pelvazo.Collections;
using Pelvazo.Web.Core;

namespace GarmeFen.Portal.Owin.Authentication;

internal class PermalinkAuthenticationMiddleware : IPelvazoOwinMiddleware
{
    private readonly PermalinkAuthentication permalinkAuthentication;
    private readonly IOwinPaths owinPaths;

    public PermalinkAuthenticationMiddleware(PermalinkAuthentication permalinkAuthentication,
        IOwinPaths owinPaths)
    {
        this.permalinkAuthentication = permalinkAuthentication;
        this.owinPaths = owinPaths;
    }

    #region IPelvazoOwinMiddleware
    public async Task Invoke(IOwinContext context, System.Func<Task> next)
    {
        var permalinkId = PermalinkIdFromRequest(context.Request);
        if (permalinkId != null)
        {
            var permalinkIdentity = permalinkAuthentication.PermalinkIdentity(permalinkId);
            if (permalinkIdentity != null)
                context.Authentication.User = new ClaimsPrincipal(permalinkIdentity);
        }

        await next();
    }
    #endregion

    #region Utils

    private const string HeaderName = "X-PermalinkId";
    private const string QueryParam = "linkId";

    /// <summary>
    /// The header wins over route data, which wins over the query string; a POST with linkId only
    /// in the query yields null.
    /// </summary>
    private string PermalinkIdFromRequest(IOwinRequest owinRequest) =>
        owinRequest.Headers.Get(HeaderName) ?? (owinRequest.Method != "GET" ? null :
            (owinPaths.RouteData(owinRequest).Values.Get(QueryParam) as string ?? owinRequest.Query.Get(QueryParam)));

    /// <summary>
    /// Performs the same lookup for code holding an IRequestContext instead of an OWIN request, so
    /// the two versions must stay in step.
    /// </summary>
    public static string PermalinkIdFromRequest(IRequestContext context) =>
        context.Request.Headers.Get(HeaderName) ?? (context.Request.Method != "GET" ? null :
            (context.RouteData.Values.Get(QueryParam) as string ?? context.Request.QueryString.Get(QueryParam)));
    #endregion
}
