/*
 * Implements the URL resolver by delegating to an MVC UrlHelper taken from the injected factory.
 * Read-only route value dictionaries are converted to RouteValueDictionary, and action URLs built
 * with route values have a trailing space patched.
 */
using System.Collections.Generic;
using System.Web.Mvc;
using System.Web.Routing;
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Api;

namespace GarmeFen.Portal.Helpers
{
    [SingleInstance(As = new[] {typeof(IUrlResolver)})]
    public class MvcUrlResolver : IUrlResolver
    {
        private readonly IUrlHelperFactory _urlHelperFactory;

        public MvcUrlResolver(IUrlHelperFactory urlHelperFactory)
        {
            _urlHelperFactory = urlHelperFactory;
        }

        // No helper is stored in this singleton; each access asks the factory for one.
        private UrlHelper UrlHelper
        {
            get { return _urlHelperFactory.Create(); }
        }

        // Unlike the overloads that take route values, this result is not passed through
        // EnsureNoTrailingSpaces.
        public string Action(string actionName, string controllerName)
        {
            return UrlHelper.Action(actionName, controllerName);
        }

        public string Action(string actionName, string controllerName, object routeValues)
        {
            return EnsureNoTrailingSpaces(UrlHelper.Action(actionName, controllerName, routeValues));
        }

        public string Action(string actionName, string controllerName,
            IReadOnlyDictionary<string, object> routeValues)
        {
            return EnsureNoTrailingSpaces(
                UrlHelper.Action(actionName, controllerName, new RouteValueDictionary(
                    routeValues.ToDictionary())));
        }

        public string RouteUrl(string routeName, IReadOnlyDictionary<string, object> routeValues)
        {
            // RouteUrl output is returned without the trailing-space patch.
            return UrlHelper.RouteUrl(routeName, new RouteValueDictionary(
                routeValues.ToDictionary()));
        }

        public string Content(string contentPath)
        {
            return UrlHelper.Content(contentPath);
        }

        // HACK: Trailing spaces seem to confuse the ASP.NET runtime causing 404 errors when browsing to IIS virtual directory.
        private static string EnsureNoTrailingSpaces(string path)
        {
            // Appends a slash when the path ends in a literal or percent-encoded space, for
            // example "/site/Item/ab%20" becomes "/site/Item/ab%20/". Other paths are returned
            // unchanged.
            return path.EndsWith(" ") || path.EndsWith("%20") ? path + "/" : path;
        }
    }
}
