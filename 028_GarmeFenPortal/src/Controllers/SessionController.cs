/*
 * Serves two session endpoints to the browser script. KeepAlive answers a heartbeat with Ok or
 * SessionExpired. AbandonSession ends the ASP.NET session and blanks its cookie.
 */
using System;
using System.Web;
using System.Web.Mvc;
using Controller = System.Web.Mvc.Controller;
using System.Web.SessionState;
using GarmeFen.Portal.Controls;
using Pelvazo.Attributes;
using Pelvazo.Caching;
using Pelvazo.Web.Core.Routing;
using Pelvazo.Web.Core.Mvc;
using Serilog;
using GarmeFen.Core.Hubs;

namespace GarmeFen.Portal.Controllers
{
    [TypeScriptService]
    public class SessionController : Controller
    {
        private readonly ISessionIdCookieNameProvider sessionIdCookieNameProvider;
        private readonly ICacheProvider cacheProvider;
        private readonly ILogger logger;

        public SessionController(
            ISessionIdCookieNameProvider sessionIdCookieNameProvider,
            ICacheProvider cacheProvider,
            ILogger logger)
        {
            this.sessionIdCookieNameProvider = sessionIdCookieNameProvider;
            this.cacheProvider = cacheProvider;
            this.logger = logger;
        }

        /// <summary>
        /// Checks run in order, and the first one that fails ends the call: a session created by
        /// this very request, then a false result from bumping the current user's cache entry, then
        /// a non-null pageKey that PageKey does not recognize. A null pageKey skips the page check.
        /// Any exception is logged and also answered with SessionExpired, so the heartbeat never
        /// returns an error.
        /// </summary>
        [PelvazoRoute(AllowViewer = true, LowLogLevel = true)]
        public JsonNetResult<SessionResponse> KeepAlive(string? pageKey)
        {
            try
            {
                if (Session.IsNewSession)
                {
                    logger.Information("Session expired for pagekey {PageKey} (session is not okay)", pageKey);
                    return JsonNetResult.CreateForTypeScript(new SessionResponse(HeartbeatResponse.SessionExpired));
                }

                if (!cacheProvider.CurrentUser.Bump())
                {
                    logger.Information("Session expired for pagekey {PageKey} (user cache is not okay)", pageKey);
                    return JsonNetResult.CreateForTypeScript(new SessionResponse(HeartbeatResponse.SessionExpired));
                }

                if (pageKey != null && !PageKey.IsKnownPage(pageKey))
                {
                    logger.Information("Session replaced for pagekey {PageKey} (PageKey is unknown)", pageKey);
                    return JsonNetResult.CreateForTypeScript(new SessionResponse(HeartbeatResponse.SessionExpired));
                }

                return JsonNetResult.CreateForTypeScript(new SessionResponse(HeartbeatResponse.Ok));
            }
            catch (Exception ex)
            {
                logger.Information(ex, "Session expired for pagekey {PageKey}", pageKey);
                return JsonNetResult.Create(new SessionResponse(HeartbeatResponse.SessionExpired));
            }
        }

        [HttpPost]
        public ActionResult AbandonSession()
        {
            // Abandon alone leaves the browser's session cookie in place. Overwriting it with an
            // empty value under the provider's cookie name stops the old id from being sent again;
            // the name must match the one session state actually uses.
            Session.Abandon();
            Response.Cookies.Add(new HttpCookie(this.sessionIdCookieNameProvider.SessionIdCookieName, ""));
            return this.Content("Session abandoned");
        }
    }
}
