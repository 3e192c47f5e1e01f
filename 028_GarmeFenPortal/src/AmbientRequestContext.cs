/*
 * Gives request data to code that has no HttpContext parameter by holding the bound context in an
 * AsyncLocal, so each execution flow sees its own binding. SetContext and ClearContext both return
 * a handle whose disposal restores the previous binding, so bindings nest and must be disposed in
 * reverse order. Every property resolves the context again on each read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Security.Principal;
using System.Threading;
using System.Web;
using System.Web.Http.Controllers;
using System.Web.Mvc;
using System.Web.Routing;
using Pelvazo.Web.Core;

namespace GarmeFen.Portal
{
    /// <summary>
    /// The request context of the portal: one instance shared by every request (Global), bound to the current
    /// request's HttpContext for the duration of a pipeline step (SetContext) on the current execution flow. Outside a
    /// bound step it falls back to HttpContext.Current (e.g. a fake context set through StaticRequestContext).
    /// </summary>
    public class AmbientRequestContext : IRequestContext, IRequestContextBoundary
    {
        /// <summary>
        /// Key of the HttpContext item holding the Web API request context (set by PortalWebApiControllerFactory).
        /// </summary>
        public static readonly string WebApiRequestKey = typeof(AmbientRequestContext).FullName + ".WebApiRequest";

        /// <summary>
        /// A non-null marker that is not an HttpContextBase, so the Context switch falls to its
        /// last arm and reports no context even when HttpContext.Current is set.
        /// </summary>
        private static readonly object Cleared = new();
        private readonly AsyncLocal<object> _bound = new();

        public IDisposable SetContext(HttpContextBase context) => Bind(context);

        public IDisposable ClearContext() => Bind(Cleared);

        private IDisposable Bind(object value)
        {
            // Capturing the old value lets nested bindings unwind; a value set inside an awaited
            // child flow does not flow back to its caller.
            object previous = _bound.Value;
            _bound.Value = value;
            return new Restore(() => _bound.Value = previous);
        }

        /// <summary>
        /// A bound context wins. When nothing is bound (null), HttpContext.Current is wrapped.
        /// Cleared, or null with no current context, gives null.
        /// </summary>
        private HttpContextBase Context =>
            _bound.Value switch
            {
                HttpContextBase context => context,
                null when HttpContext.Current != null => new HttpContextWrapper(HttpContext.Current),
                _ => null,
            };

        public bool IsAvailable => Context != null;
        public bool IsFakeHttpContext => _bound.Value == null && HttpContext.Current != null;
        public IRequest Request => Context is { } c ? new Request(c.Request) : null;
        public IResponse Response => Context is { } c ? new AmbientResponse(c.Response) : null;
        public HttpSessionStateBase Session => Context?.Session;
        public IDictionary Items => Context?.Items;

        public IRouteData RouteData
        {
            get
            {
                HttpContextBase context = Context;
                // A Web API request context stored under WebApiRequestKey that carries route data
                // takes precedence over MVC routing.
                if (context?.Items[WebApiRequestKey] is HttpRequestContext { RouteData: { } webApiRoute })
                    return new WebApiRouteData(webApiRoute);
                RouteData routeData = context?.Request.RequestContext?.RouteData;
                // When the MVC request context has no matched route, the route table is matched
                // against the request; if nothing matches, NullRouteData is returned.
                if (routeData?.Route == null && context != null)
                    routeData = RouteTable.Routes.GetRouteData(context);
                return routeData != null ? new MvcRouteData(routeData) : NullRouteData.Instance;
            }
        }

        private sealed class Restore(Action restore) : IDisposable
        {
            private Action _restore = restore;

            /// <summary>
            /// Exchanging with null makes the restore run at most once, even if Dispose is called
            /// twice or from two threads.
            /// </summary>
            public void Dispose() => Interlocked.Exchange(ref _restore, null)?.Invoke();
        }

        private sealed class AmbientResponse(HttpResponseBase response) : IResponse, ICachePolicy
        {
            /// <summary>
            /// Passing false keeps the response from being ended, so code after the redirect still
            /// runs.
            /// </summary>
            public void Redirect(string url) => response.Redirect(url, false);
            public void RedirectToRoute(string routeName, object routeValues) => response.RedirectToRoute(routeName, routeValues);
            public ICachePolicy Cache => this;
            public HttpCookieCollection Cookies => response.Cookies;
            public bool TrySkipIisCustomErrors { get => response.TrySkipIisCustomErrors; set => response.TrySkipIisCustomErrors = value; }
            public bool HeadersWritten => Helpers.MonoSystemWeb.HeadersWritten(response);
            public int StatusCode { get => response.StatusCode; set => response.StatusCode = value; }
            public NameValueCollection Headers => response.Headers;
            public void SetETag(string etag) => response.Cache.SetETag(etag);
            public void SetCacheability(HttpCacheability cacheability) => response.Cache.SetCacheability(cacheability);
            public void SetMaxAge(TimeSpan timespan) => response.Cache.SetMaxAge(timespan);
        }
    }
}
