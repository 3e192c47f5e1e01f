// Part of the Microsoft.Owin.Host.SystemWeb stand-in: the OWIN context of a System.Web request, and cookie
// managers that read and write through System.Web's own cookie collections.
using System;
using System.Collections.Generic;
using System.Web;
using Microsoft.Owin.Infrastructure;

namespace System.Web
{
    using Microsoft.Owin;
    using Microsoft.Owin.Host.SystemWeb;

    public static class HttpContextExtensions
    {
        /// <summary>
        /// No null check on the context or request here, unlike Microsoft.Owin.Host.SystemWeb,
        /// which throws ArgumentNullException. A null argument ends in a NullReferenceException
        /// from the member access instead.
        /// </summary>
        public static IOwinContext GetOwinContext(this HttpContext context) => new OwinContext(GetEnvironment(context.Items));
        public static IOwinContext GetOwinContext(this HttpContextBase context) => new OwinContext(GetEnvironment(context.Items));
        public static IOwinContext GetOwinContext(this HttpRequest request) => request.RequestContext.HttpContext.GetOwinContext();
        public static IOwinContext GetOwinContext(this HttpRequestBase request) => request.RequestContext.HttpContext.GetOwinContext();

        private static IDictionary<string, object> GetEnvironment(Collections.IDictionary items)
            => items[OwinRequestState.EnvironmentKey] as IDictionary<string, object>
               ?? throw new InvalidOperationException("No owin.Environment item was found in the context.");
    }
}

namespace Microsoft.Owin.Host.SystemWeb
{
    public class SystemWebCookieManager : ICookieManager
    {
        public string GetRequestCookie(IOwinContext context, string key) => Http(context).Request.Cookies[key]?.Value;

        /// <summary>
        /// Options is not checked for null, unlike the library's SystemWebCookieManager, which
        /// throws ArgumentNullException. Here a null options fails at options.Path with a
        /// NullReferenceException.
        /// </summary>
        public void AppendResponseCookie(IOwinContext context, string key, string value, CookieOptions options)
        {
            var cookie = new HttpCookie(key, value)
            {
                Path = options.Path,
                Secure = options.Secure,
                HttpOnly = options.HttpOnly,
            };
            if (options.Domain != null) cookie.Domain = options.Domain;
            if (options.Expires.HasValue) cookie.Expires = options.Expires.Value;
            // HttpCookie.SameSite is newer than Mono's System.Web: set where the runtime has it.
            if (options.SameSite.HasValue && typeof(HttpCookie).GetProperty("SameSite") is { } sameSite)
                sameSite.SetValue(cookie, Enum.Parse(sameSite.PropertyType, options.SameSite.Value.ToString()));
            Http(context).Response.AppendCookie(cookie);
        }

        public void DeleteCookie(IOwinContext context, string key, CookieOptions options)
            => AppendResponseCookie(context, key, "", new CookieOptions
            {
                Path = options.Path,
                Domain = options.Domain,
                Secure = options.Secure,
                HttpOnly = options.HttpOnly,
                SameSite = options.SameSite,
                Expires = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)
            });

        internal static HttpContextBase Http(IOwinContext context)
            => context.Get<HttpContextBase>("System.Web.HttpContextBase") ?? throw new InvalidOperationException("The OWIN environment holds no System.Web context.");
    }

    /// <summary>Splits long cookies like <see cref="ChunkingCookieManager"/>, through System.Web's cookie collections.</summary>
    public class SystemWebChunkingCookieManager : ChunkingCookieManager
    {
        private readonly SystemWebCookieManager _cookies = new SystemWebCookieManager();

        protected override string ReadCookie(IOwinContext context, string key) => _cookies.GetRequestCookie(context, key);
        protected override void WriteCookie(IOwinContext context, string key, string value, CookieOptions options) => _cookies.AppendResponseCookie(context, key, value, options);
        protected override void RemoveCookie(IOwinContext context, string key, CookieOptions options) => _cookies.DeleteCookie(context, key, options);
    }
}
