/*
 * Classifies incoming OWIN requests for the middleware. It matches the path against fixed
 * substring lists and resolves the URL against the MVC route table, then the Web API routes, to
 * read flags from the matched route. Most questions reduce to RouteHasToken, which asks RouteData
 * for a named token. RouteData tries MVC first, falls back to Web API, and otherwise returns
 * NullRouteData. Routing is repeated on every call, so a request checked by several middleware is
 * routed several times.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Web;
using System.Web.Http;
using System.Web.Http.Routing;
using System.Web.Routing;
using System.Web.Services;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Security;
using Pelvazo.Collections;
using Pelvazo.Reflection;
using Pelvazo.Utilities;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Mvc;
using Microsoft.Owin;

namespace GarmeFen.Portal.Owin
{
    [SingleInstance(As = new[] { typeof(IOwinPaths) })]
    public class OwinPaths : IOwinPaths
    {
        private readonly RouteCollection _mvcRouteCollection;
        private readonly HttpConfiguration _webApiConfiguration;
        private readonly IOrganizations _organizations;

        // Static and lazy so the reflection scan runs once, on the first ExcludedInCloud call, and
        // is shared by all instances.
        private static readonly Lazy<HashSet<string>> WebServicesExcludedInCloud = new Lazy<HashSet<string>>(GetWebServicesExcludedInCloud);

        private readonly List<string> _anonymousAccessPaths;
        private readonly List<string> _preStartupPaths;

        public OwinPaths(RouteCollection mvcRouteCollection, HttpConfiguration webApiConfiguration, IOrganizations organizations)
        {
            _mvcRouteCollection = mvcRouteCollection;
            _webApiConfiguration = webApiConfiguration;
            _organizations = organizations;


            // Matched as substrings of the absolute path by PathContainsAny, so for example
            // /app/Services/Heartbeat.asmx matches "Heartbeat.asmx".
            _anonymousAccessPaths = new List<string>(5)
            {
                "DXR.axd", // Web Reports
                "Heartbeat.asmx",
                "SecurityService.asmx",
                "/signalr",
                "DataSourceApiResult.ashx", // Web Viewer minimap control can lose auth
            };

            // Only /signalr passes by path; other pre-startup routes must carry the
            // allowPreStartup route token.
            _preStartupPaths = new List<string>(1)
            {
                "/signalr"
            };
        }

        /// <summary>
        /// Determines if the current request is for anonymous users.
        /// </summary>
        /// <param name="context"></param>
        public bool IsAnonymousAllowed(IOwinContext context)
        {
            // A request is anonymous if its path matches the list, its route carries
            // allowAnonymous, or the resolved route data has no values at all.
            return PathContainsAny(context, _anonymousAccessPaths)
                || RouteHasToken(context, "allowAnonymous")
                || RouteData(context.Request).Values.None();
        }

        public bool IsWebApiRoute(IOwinContext context)
        {
            // Consults only the Web API routes, unlike RouteData; a null route or one with no
            // values counts as not Web API.
            var routeData = WebApiRouteData(context.Request);
            return routeData != null && routeData.Values.Any();
        }

        public bool RequiresIdentityValidation(IOwinContext context)
        {
            // Inverted: validation is required unless the route carries bypassIdentityValidation.
            return !RouteHasToken(context, "bypassIdentityValidation");
        }

        public bool IsAllowedPreStartup(IOwinContext context)
        {
            return PathContainsAny(context, _preStartupPaths) || RouteHasToken(context, "allowPreStartup");
        }

        public bool IsEntryPath(IOwinContext context)
        {
            return RouteHasToken(context, "entryPath");
        }

        public bool IsPermalinkAccessAllowed(IOwinContext context)
        {
            return RouteHasToken(context, "allowViewers");
        }

        public bool IsSettingUpNewUser(IOwinContext context)
        {
            return RouteHasToken(context, "newUserSetup");
        }

        public bool IsMicrosoftAppAuthentication(IOwinContext context)
        {
            return RouteHasToken(context, "microsoftAppAuth");
        }

        public bool IsLowLogLevelRoute(IOwinContext context)
        {
            return RouteHasToken(context, "lowLogLevel");
        }

        public bool AllowsApiUserAuthentication(IOwinContext context)
        {
            return RouteHasToken(context, "allowApiUser");
        }

        public bool RequiresWindowsAuthentication(IOwinContext context)
        {
            // The X-ForceWindowsAuth header counts whatever its value; the two path suffixes are
            // compared case-insensitively.
            return context.Request.Headers.ContainsKey("X-ForceWindowsAuth")
                || context.Request.Path.Value.EndsWith(".asmx", StringComparison.OrdinalIgnoreCase)
                || context.Request.Path.Value.EndsWith("/User/WindowsChallenge", StringComparison.OrdinalIgnoreCase);
        }

        private static bool PathContainsAny(IOwinContext context, IEnumerable<string> subPaths)
        {
            // AbsolutePath stays URL-escaped and excludes the query, and Contains is an ordinal,
            // case-sensitive match.
            var path = context.Request.Uri.AbsolutePath;
            return subPaths.Any(p => path.Contains(p));
        }

        private bool RouteHasToken(IOwinContext context, string tokenName)
        {
            return RouteData(context.Request).HasToken(tokenName);
        }

        /// <summary>
        /// The organization the request's route names (the "organization" value of the organization-prefixed
        /// routes); none when the route names none or no organization has that name.
        /// </summary>
        public Maybe<Organization> GetOrganizationFromRequest(IOwinContext context)
        {
            // The value must be a string to be looked up; any other type, or a missing key, gives
            // none.
            return RouteData(context.Request).Values.TryGetValue(OrgRouteProvider.RouteParameter, out object name) && name is string organizationName
                ? Maybe.From(_organizations.GetOrganization(organizationName))
                : Maybe.None<Organization>();
        }

        public IRouteData RouteData(IOwinRequest request)
        {
            // The first non-null result wins, MVC before Web API, and NullRouteData.Instance ends
            // the chain so callers can read HasToken and Values without null checks.
            return (IRouteData)MvcRouteData(request).Safe(d => new MvcRouteData(d))
                ?? WebApiRouteData(request).Safe(d => new WebApiRouteData(d))
                ?? NullRouteData.Instance;
        }

        private RouteData MvcRouteData(IOwinRequest request)
        {
            // MVC routing needs an HttpContextBase, so the path is made app-relative and
            // URL-decoded into a minimal context. For example, /portal/Admin/Upgrade under app
            // path /portal becomes ~/Admin/Upgrade.
            var context = new SimpleRouteableHttpContext(HttpUtility.UrlDecode(VirtualPathUtility.ToAppRelative(new Uri(request.Uri.AbsolutePath, UriKind.Relative).ToString())));
            return _mvcRouteCollection.GetRouteData(context);
        }

        private IHttpRouteData WebApiRouteData(IOwinRequest request)
        {
            // A throwaway message carrying the request method and full URI is matched against the
            // Web API routes with the app's configuration attached.
            var httpRequestMessage = new HttpRequestMessage(new HttpMethod(request.Method), request.Uri);
            httpRequestMessage.SetConfiguration(_webApiConfiguration);
            httpRequestMessage.MarkAsMetadataOnlyRequest();

            return _webApiConfiguration.Routes.GetRouteData(httpRequestMessage);
        }

        public bool ExcludedInCloud(IOwinContext context)
        {
            // Splits the raw path on / and compares each segment case-insensitively with the
            // excluded names; /api/Reports.asmx/Run matches through its segment Reports.asmx.
            return context.Request.Path.Value.Split('/').Any(seg => WebServicesExcludedInCloud.Value.Contains(seg));
        }

        private static HashSet<string> GetWebServicesExcludedInCloud()
        {
            // Only concrete WebService subclasses in this assembly that carry
            // ExcludeInCloudAttribute count. Each is recorded as its type name plus .asmx, so the
            // requested file name must match the class name.
            return typeof(OwinPaths).Assembly
                .GetAllConcreteImplementationsOf<WebService>()
                .Where(type => type.HasCustomAttribute<WebServices.ExcludeInCloudAttribute>())
                .Select(t => t.Name + ".asmx")
                .ToHashSet(StringComparer.OrdinalIgnoreCase);
        }

        // Supplies only the app-relative path and an empty PathInfo; every other member keeps the
        // HttpContextBase behavior, which throws NotImplementedException.
        private class SimpleRouteableHttpContext : HttpContextBase
        {
            public SimpleRouteableHttpContext(string appRelativeUrl)
            {
                Request = new MockHttpRequestBase(appRelativeUrl);
            }

            public override HttpRequestBase Request { get; }

            private class MockHttpRequestBase : HttpRequestBase
            {
                public MockHttpRequestBase(string appRelativeUrl)
                {
                    AppRelativeCurrentExecutionFilePath = appRelativeUrl;
                }

                public override string AppRelativeCurrentExecutionFilePath { get; }
                public override string PathInfo
                {
                    get { return ""; }
                }
            }
        }
    }
}
