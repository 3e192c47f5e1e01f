/*
 * Hands out one query tracker per session and page key, creating it with the injected listeners on
 * first use and keeping it in session state. Outside a session, every call returns a fresh tracker
 * with no listeners, so nothing is kept between calls.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.SessionState;
using Autofac.AttributeExtensions;
using GarmeFen.Resources.Olap.QueryTracking;

namespace GarmeFen.Portal.Controls
{
    [SingleInstance(As = new[] { typeof(IQueryTrackerProvider) })]
    public class SessionQueryTrackerProvider : IQueryTrackerProvider
    {
        private readonly IEnumerable<ITrackedQueryListener> queryListeners;

        public SessionQueryTrackerProvider(IEnumerable<ITrackedQueryListener> queryListeners)
        {
            this.queryListeners = queryListeners;
        }

        public IQueryTracker GetQueryTracker()
        {
            if (Session == null)
            {
                return new QueryTracker(Enumerable.Empty<ITrackedQueryListener>());
            }

            // The type check also replaces any stored value that is not a query tracker.
            if (!(Session[QueryTrackerKey] is IQueryTracker))
            {
                Session[QueryTrackerKey] = new QueryTracker(queryListeners);
            }

            return Session[QueryTrackerKey] as IQueryTracker;
        }


        static private HttpSessionState Session => HttpContext.Current?.Session;
        // Appending the page key gives each page its own tracker within one session.
        static string QueryTrackerKey => "SessionQueryTracker" + PageKey.Current;
    }
}
