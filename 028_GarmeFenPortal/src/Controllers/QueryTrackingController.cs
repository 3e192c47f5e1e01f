using System.Web.Mvc;
using Pelvazo.Attributes;
using GarmeFen.Portal.Helpers;
using GarmeFen.Resources.Olap.QueryTracking;

namespace GarmeFen.Portal.Controllers
{
    [TypeScriptService]
    public class QueryTrackingController : Controller
    {
        /// <summary>
        /// Cancels the queries of the batches before the given batch id; a null id makes the call a
        /// no-op.
        /// </summary>
        public void QueryCancel(int? batchId = null)
        {
            CancelQueriesBefore(batchId);
        }

        private static void CancelQueriesBefore(int? batchId)
        {
            if (!batchId.HasValue)
                return;

            // The session is acquired before the tracker is fetched, so the cancel acts on this
            // request's session.
            WebServiceHelper.AcquireSession();

            QueryTrackerProvider.GetQueryTracker().CancelPreviousBatches(batchId.Value);
        }
    }
}
