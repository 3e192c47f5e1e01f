/*
 * Fluent extensions that tag MVC and Web API routes with data tokens and let code later ask
 * whether matched route data carries a given token. Each marker method adds one named token and
 * returns the same route, so calls chain, e.g. route.AllowAnonymous().NoAntiForgery(). Separately,
 * an HttpRequestMessage can be marked as a metadata-only request through a property on the
 * message.
 */
using Pelvazo.Attributes;
using System;
using System.Net.Http;
using System.Web.Http.Routing;
using System.Web.Routing;

namespace Pelvazo.Web.Core.Mvc
{
    public static class RouteTokenExtensions
    {
        /// <summary>
        /// nameof makes the key's text equal to its own name; it serves as the request property
        /// key.
        /// </summary>
        private const string RouteMetadataCheck = nameof(RouteMetadataCheck);

        public static Route EnableRibbon(this Route route)
        {
            return route.SetToken("enableRibbon", true);
        }

        public static Route OrganizationInParams(this Route route)
        {
            return route.SetToken("shouldUseOrganizationFromUrl", true);
        }

        public static IHttpRoute OrganizationInParams(this IHttpRoute route)
        {
            return route.SetToken("shouldUseOrganizationFromUrl", true);
        }

        /// <summary>
        /// When a target route name is given it is stored as a second token alongside the redirect
        /// flag; otherwise only the flag is set.
        /// </summary>
        public static Route RedirectToOrganizationRoute(this Route route, string redirectToRouteName = null)
        {
            if (redirectToRouteName != null)
            {
                route.SetToken("redirectToRouteName", redirectToRouteName);
            }
            return route.SetToken("shouldRedirectToOrganization", true);
        }

        public static Route AllowAnonymous(this Route route)
        {
            return route.SetToken("allowAnonymous", true);
        }

        public static Route BypassIdentityValidation(this Route route)
        {
            return route.SetToken("bypassIdentityValidation", true);
        }

        public static Route AllowPreStartup(this Route route)
        {
            return route.SetToken("allowPreStartup", true);
        }

        public static Route EntryPath(this Route route)
        {
            return route.SetToken("entryPath", true);
        }

        public static Route NoAntiForgery(this Route route)
        {
            return route.SetToken("noAntiForgery", true);
        }

        public static Route CanBeEmbedded(this Route route)
        {
            return route.SetToken("canBeEmbedded", true);
        }

        public static Route AllowViewersAccess(this Route route)
        {
            return route.SetToken("allowViewers", true);
        }

        public static Route AllowApiUser(this Route route)
        {
            return route.SetToken("allowApiUser", true);
        }

        public static IHttpRoute AllowApiUser(this IHttpRoute route)
        {
            return route.SetToken("allowApiUser", true);
        }

        public static Route NewUserSetup(this Route route)
        {
            return route.SetToken("newUserSetup", true);
        }

        public static Route LowLogLevel(this Route route)
        {
            return route.SetToken("lowLogLevel", true);
        }

        public static Route MicrosoftAppAuth(this Route route)
        {
            return route.SetToken("microsoftAppAuth", true);
        }

        public static Route SingleOrganization(this Route route)
        {
            return route.SetToken("singleOrganization", true);
        }

        private static Route SetToken(this Route route, string key, object value)
        {
            // An MVC Route may have no DataTokens dictionary yet, so one is created on first use.
            if (route.DataTokens == null)
            {
                route.DataTokens = new RouteValueDictionary();
            }
            // Add throws if the key is already present, so applying the same marker twice to one
            // route fails instead of overwriting.
            route.DataTokens.Add(key, value);
            return route;
        }

        private static IHttpRoute SetToken(this IHttpRoute route, string key, object value)
        {
            // Adds straight to the Web API route's DataTokens; as above, a duplicate key throws.
            route.DataTokens.Add(key, value);
            return route;
        }

        /// <summary>
        /// Use RouteData from IRequestContext
        /// </summary>
        [Obsolete("Use RouteData from IRequestContext")]
        public static bool HasToken(this RouteData routeData, string key)
        {
            return new MvcRouteData(routeData).HasToken(key);
        }

        /// <summary>
        /// Null route data counts as having no tokens. Only key presence is tested, so the
        /// string-valued redirectToRouteName token counts too whenever it is set.
        /// </summary>
        public static bool HasToken([CanBeNull] this IRouteData routeData, string key)
        {
            if (routeData == null)
            {
                return false;
            }
            return routeData.DataTokens.ContainsKey(key);
        }

        public static void MarkAsMetadataOnlyRequest(this HttpRequestMessage request)
        {
            request.Properties[RouteMetadataCheck] = true;
        }

        public static bool IsMetadataOnlyRequest(this HttpRequestMessage request)
        {
            // Only presence of the key matters; the stored value is never read.
            return request.Properties.ContainsKey(RouteMetadataCheck);
        }
    }
}
