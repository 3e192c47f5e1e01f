using System.Web.Mvc;
using System.Web.Routing;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Mvc;

namespace GarmeFen.Portal
{
    /// <summary>
    /// A request on a route without the organization prefix (marked shouldRedirectToOrganization) is sent to the same
    /// page under the current organization: the route named by the redirectToRouteName token (or the first route that
    /// matches) with the organization's escaped name as the "organization" value; the query string is kept.
    /// </summary>
    [SingleInstance]
    public class OrganizationRedirection(IResourcePathEncoder resourcePathEncoder)
    {
        public string BuildRedirectUrl(IRequestContext requestContext)
        {
            var routeValues = new RouteValueDictionary();
            foreach (var value in requestContext.RouteData.Values)
                routeValues[value.Key] = value.Value;
            foreach (string key in requestContext.Request.QueryString.AllKeys)
                if (key != null)
                    routeValues[key] = requestContext.Request.QueryString[key];
            routeValues[OrgRouteProvider.RouteParameter] = resourcePathEncoder.EscapeSlashes(Organization.Current.Name.DefaultCultureValue);

            requestContext.RouteData.DataTokens.TryGetValue(RouteTokens.RedirectToRouteName, out object routeName);
            return new UrlHelper(requestContext.Request.RequestContext).RouteUrl(routeName as string, routeValues);
        }
    }
}
