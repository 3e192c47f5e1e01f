#nullable enable

using System;
using System.Collections.Generic;
using System.Web;
using Autofac.AttributeExtensions;

namespace Pelvazo.Web.Core.Api
{
    /// <summary>
    /// Absolute URLs: the application-relative URL IUrlResolver gives, on the scheme, host and port of the request
    /// being served (as the mail links, sign-in redirects and published links need them). A null content path is the
    /// application's root. Written from its callers.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IAbsoluteUrlResolver) })]
    public class AbsoluteUrlResolver : IAbsoluteUrlResolver
    {
        private readonly IUrlResolver _urlResolver;

        public AbsoluteUrlResolver(IUrlResolver urlResolver)
        {
            _urlResolver = urlResolver;
        }

        public string Content(string? contentPath) => Absolute(_urlResolver.Content(contentPath ?? "~/"));

        public string Action(string actionName, string controllerName) =>
            Absolute(_urlResolver.Action(actionName, controllerName));

        public string Action(string actionName, string controllerName, object routeValues) =>
            Absolute(_urlResolver.Action(actionName, controllerName, routeValues));

        public string Action(string actionName, string controllerName, IReadOnlyDictionary<string, object>? routeValues) =>
            Absolute(_urlResolver.Action(actionName, controllerName, routeValues ?? new Dictionary<string, object>()));

        public string RouteUrl(string routeName, IReadOnlyDictionary<string, object>? routeValues = null) =>
            Absolute(_urlResolver.RouteUrl(routeName, routeValues ?? new Dictionary<string, object>()));

        private static string Absolute(string relativeUrl)
        {
            var requestUrl = HttpContext.Current?.Request.Url
                             ?? throw new InvalidOperationException("An absolute URL is built from the request being served, and there is none.");
            return new Uri(requestUrl, relativeUrl).AbsoluteUri;
        }
    }
}
