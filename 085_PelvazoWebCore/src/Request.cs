/*
 * Adapts an ASP.NET HttpRequestBase to IRequest, passing most members straight through to the
 * wrapped request and its HttpContext. A few members are filled in instead of passed through: Id
 * is created lazily, and null language or accept lists come back as empty sequences.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Security.Principal;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;

namespace Pelvazo.Web.Core
{
    /// <summary>
    /// The <see cref="IRequest"/> of an ASP.NET request (callers: 028 UserAgent.Current, AmbientRequestContext). The id is
    /// made once per request and kept in the request's items.
    /// </summary>
    public sealed class Request(HttpRequestBase request) : IRequest
    {
        private const string IdKey = "GarmeFen.Portal.RequestId";
        private HttpContextBase Context => request.RequestContext.HttpContext;

        /// <summary>
        /// The first read stores a new GUID in the 32-hex-digit "N" form (no hyphens or braces);
        /// later reads in the same request find it in Items and return it unchanged.
        /// </summary>
        public string Id => (string)(Context.Items[IdKey] ??= Guid.NewGuid().ToString("N"));
        public string Method => request.HttpMethod;
        public string Path => request.Path;
        public string ApplicationPath => request.ApplicationPath;
        public string UserAgent => request.UserAgent;
        public RequestContext RequestContext => request.RequestContext;
        public string RawUrl => request.RawUrl;
        public Uri Url => request.Url;
        public NameValueCollection QueryString => request.QueryString;
        public NameValueCollection Form => request.Form;
        public NameValueCollection Headers => request.Headers;
        /// <summary>
        /// The runtime gives null when the browser sends no Accept-Language header; callers get an
        /// empty sequence instead.
        /// </summary>
        public IEnumerable<string> UserLanguages => request.UserLanguages ?? [];
        public bool IsLocal => request.IsLocal;
        public string UserHostAddress => request.UserHostAddress;
        public IPrincipal User => Context.User;
        /// <summary>
        /// Same as UserLanguages: a null list of accept types becomes empty.
        /// </summary>
        public IEnumerable<string> AcceptTypes => request.AcceptTypes ?? [];
        public bool IsAjaxRequest => request.IsAjaxRequest();
    }
}
