/*
 * Checks that a cancel given a batch id cancels the batches before that id and never all queries.
 * The tracker provider is overridden for the test, and the current HTTP context carries an
 * in-process session.
 */
using System.IO;
using System.Web;
using System.Web.SessionState;
using GarmeFen.Portal.Controllers;
using GarmeFen.Resources.Olap.QueryTracking;
using Moq;
using Xunit;

namespace GarmeFen.Portal.Tests
{
    /// <summary>
    /// xUnit runs the tests of one collection one at a time, and this test sets process-wide
    /// statics that the other PortalStatics tests also set.
    /// </summary>
    [Collection("PortalStatics")]
    public class QueryTrackingControllerTests
    {
        [Fact]
        public void ACancelWithABatchIdCancelsOnlyTheBatchesBeforeIt()
        {
            var tracker = new Mock<IQueryTracker>();
            var provider = new Mock<IQueryTrackerProvider>();
            provider.Setup(p => p.GetQueryTracker()).Returns(tracker.Object);
            var previous = HttpContext.Current;
            // A request with its session, as the portal's pages have one.
            HttpContext.Current = new HttpContext(new HttpRequest("", "http://localhost/", ""), new HttpResponse(TextWriter.Null));
            SessionStateUtility.AddHttpSessionStateToContext(HttpContext.Current, new HttpSessionStateContainer("session", new SessionStateItemCollection(),
                new HttpStaticObjectsCollection(), 20, true, HttpCookieMode.UseCookies, SessionStateMode.InProc, false));
            QueryTrackerProvider.Override(provider.Object);
            try
            {
                new QueryTrackingController().QueryCancel(7);

                tracker.Verify(t => t.CancelPreviousBatches(7), Times.Once);
                tracker.Verify(t => t.CancelQueries(), Times.Never);
            }
            finally
            {
                // The provider override and HttpContext.Current are restored in the finally block,
                // so a failed verification leaves no test tracker or fake request behind for later
                // tests.
                QueryTrackerProvider.UseDefault();
                HttpContext.Current = previous;
            }
        }
    }
}
