/*
 * Checks that the MVC view state provider, asked for a view state by a Refresh action, throws
 * SessionExpiredException when the repository has nothing under the request's key, and returns the
 * repository's own view state once Load answers for that key.
 */
using System;
using System.IO;
using System.Web;
using System.Web.Routing;
using GarmeFen.Portal.Modules;
using GarmeFen.Portal.ViewStates;
using Moq;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Resources;
using Xunit;

namespace GarmeFen.Portal.Tests
{
    public class MvcViewStateTests
    {
        private class RefreshController { public void Refresh() { } }

        [Fact]
        public void ARemovedViewStateIsNotRecreatedByARefreshButAKeptOneIsServed()
        {
            var provider = new MvcRequestViewStateProvider(Mock.Of<IResourceViewStateFactory>(), Mock.Of<GarmeFen.Core.Resources.ISecureResourceService>(),
                Mock.Of<IStatePocketViewStateProviderFactory>(), Mock.Of<GarmeFen.Core.Security.IUserProvider>(), Serilog.Core.Logger.None);

            // The query string carries ViewStateKey=vs1, the key the repository is later set up
            // with, and a fresh ResourceId.
            var http = new HttpContextWrapper(new HttpContext(new HttpRequest("", "http://localhost/x", $"ViewStateKey=vs1&ResourceId={Guid.NewGuid()}"), new HttpResponse(TextWriter.Null)));
            var route = new RouteData();
            route.Values["action"] = "Refresh";
            var info = new RequestViewStateInfo(new RequestContext(http, route));

            var repository = new Mock<IViewStateRepository>();
            // The repository has no setup yet, so Load gives null and the refresh must fail rather
            // than make a new view state.
            Assert.Throws<SessionExpiredException>(() => provider.GetViewState(info, repository.Object, typeof(RefreshController)));

            var kept = Mock.Of<IViewState>();
            repository.Setup(r => r.Load("vs1")).Returns(kept);
            // The very object the repository loaded is served, not a copy or a new one.
            Assert.Same(kept, provider.GetViewState(info, repository.Object, typeof(RefreshController)));
        }
    }
}
