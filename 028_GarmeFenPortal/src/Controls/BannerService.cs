/*
 * Lets client script cancel running queries through a script-enabled web service. Each entry point
 * acquires the session before it asks the query tracker to cancel work.
 */
using System.Web;
using System.Web.Script.Services;
using System.Web.Services;
using GarmeFen.Portal.Helpers;
using GarmeFen.Resources.Olap.QueryTracking;

namespace GarmeFen.Portal.Controls
{
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [ScriptService]
    public class BannerService : System.Web.Services.WebService
    {
        [WebMethod]
        public void QueryCancel(int? batchId)
        {
            CancelQueriesBefore(batchId);
        }

        /// <summary>
        /// Public and static, so server code can call it directly without going through the web
        /// method.
        /// </summary>
        public static void CancelQueriesBefore(int? batchId)
        {
            // A null batch id cancels nothing and also skips acquiring the session.
            if (!batchId.HasValue)
                return;

            WebServiceHelper.AcquireSession();
            QueryTrackerProvider.GetQueryTracker().CancelPreviousBatches(batchId.Value);
        }

        public static void CancelCurrentQueries()
        {
            WebServiceHelper.AcquireSession();
            QueryTrackerProvider.GetQueryTracker().CancelQueries();
        }

    }
}
