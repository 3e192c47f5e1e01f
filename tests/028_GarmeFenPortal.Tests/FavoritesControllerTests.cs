/*
 * Checks that FavoritesController, resolved from a request scope of the portal container, adds and
 * removes a favourite by id. The test replaces HttpContext.Current and the static system resource
 * service, and restores both in finally.
 */
using System;
using System.IO;
using System.Web;
using System.Web.Routing;
using Autofac;
using GarmeFen.Portal.Controllers;
using Moq;
using Pelvazo.Web.Core;
using Xunit;

namespace GarmeFen.Portal.Tests
{
    [Collection("PortalStatics")]
    public class FavoritesControllerTests
    {
        [Fact]
        public void AFavoriteIsKeptAndRemovedThroughThePortalsFavoritesController()
        {
            AppDomain.CurrentDomain.SetData(".appPath", Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..")));
            AppDomain.CurrentDomain.SetData(".appVPath", "/");
            var builder = new PortalContainerBuilderFactory().Create(Mock.Of<GarmeFen.Core.Settings.New.IIsInCloudSetting>());
            builder.RegisterInstance(new AmbientRequestContext(), true).As<IRequestContext>();
            builder.RegisterInstance(Mock.Of<GarmeFen.Core.Logging.ILoggerControl>());
            var container = builder.Build();
            var previous = HttpContext.Current;
            // The static service is saved here so the finally block can put it back.
            var previousSystem = GarmeFen.Core.Resources.SystemResourceService.Static;
            // No system resources: a favourite's id refers to a persisted resource.
            GarmeFen.Core.Resources.SystemResourceService.Static = Mock.Of<GarmeFen.Core.Resources.ISystemResourceService>();
            HttpContext.Current = new HttpContext(new HttpRequest("", "http://localhost/", ""), new HttpResponse(TextWriter.Null));
            try
            {
                // The controller comes from a per-request scope with a child scope on top, so the
                // profile options registered there apply only to it.
                var scope = container.Resolve<GarmeFen.Portal.Modules.IRequestScopeFactory>()
                    .Create(new RequestContext(new HttpContextWrapper(HttpContext.Current), new RouteData()))
                    // As UserModule registers them for a user without a profile: kept in memory only.
                    .BeginLifetimeScope(b => b.RegisterInstance(new GarmeFen.Core.Security.ProfileOptions(null, Guid.Empty)).As<GarmeFen.Core.Security.IProfileOptions>());
                var favorites = scope.Resolve<FavoritesController>();
                var id = Guid.NewGuid();
                // Add and Remove take arrays of ids, and IsFavorite's result carries the flag in
                // Data.
                favorites.Add(new[] { id });
                Assert.True(favorites.IsFavorite(id).Data);
                favorites.Remove(new[] { id });
                Assert.False(favorites.IsFavorite(id).Data);
            }
            finally
            {
                // Both process-wide values are restored even when an assert fails, so later tests
                // in the PortalStatics collection start from the same state.
                HttpContext.Current = previous;
                GarmeFen.Core.Resources.SystemResourceService.Static = previousSystem;
            }
        }
    }
}
