/*
 * Builds a URL for a controller action, but only when the route table reaches that action without
 * organization data tokens. Otherwise it returns null. The URL is made while the current request's
 * route values are emptied for a moment. This stops them feeding into the generated URL. They are
 * then put back. The class is registered as one shared instance.
 */
#nullable enable

using System.Collections.Generic;
using System.Web.Mvc;
using System.Web.Routing;
using Autofac.AttributeExtensions;
using Pelvazo.Collections;

namespace Pelvazo.Web.Core.Api;

[SingleInstance(As = [typeof(INonOrganizationActionUrlBuilder)])]
public class NonOrganizationActionUrlBuilder : INonOrganizationActionUrlBuilder
{
    private IUrlHelperFactory _urlHelperFactory;

    public NonOrganizationActionUrlBuilder(IUrlHelperFactory urlHelperFactory)
    {
        _urlHelperFactory = urlHelperFactory;
    }

    public string CacheKey => string.Empty;

    public string? Build(ActionDescriptor action)
    {
        UrlHelper urlHelper = _urlHelperFactory.Create();

        if (!HasExistingRoute(action, urlHelper))
            return null;

        RouteValueDictionary routeValues = urlHelper.RequestContext.RouteData.Values;
        // This copy is taken before the live dictionary is reset, so the request's original route
        // values can be put back after generation.
        Dictionary<string, object?> oldRouteValues = new(routeValues);

        routeValues.Init(new RouteValueDictionary());
        string url = urlHelper.Action(action.ActionName, action.ControllerDescriptor.ControllerName, routeValues);
        routeValues.Init(oldRouteValues);

        // Removing the trailing slash turns a root result of "/" into an empty string.
        return url.TrimEnd('/');
    }

    private static bool HasExistingRoute(ActionDescriptor action, UrlHelper urlHelper)
    {
        VirtualPathData? pathData = urlHelper.RouteCollection.GetVirtualPath(urlHelper.RequestContext, new RouteValueDictionary
        {
            ["controller"] = action.ControllerDescriptor.ControllerName,
            ["action"] = action.ActionName,
        });

        // A route that carries either organization token is treated as no route at all.
        return pathData is not null &&
               !pathData.DataTokens.ContainsKey("shouldRedirectToOrganization") &&
               !pathData.DataTokens.ContainsKey("shouldUseOrganizationFromUrl");
    }
}
