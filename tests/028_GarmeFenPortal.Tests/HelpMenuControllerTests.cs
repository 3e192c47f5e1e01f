using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using System.Web.Routing;
using Autofac;
using GarmeFen.Core.ApiService;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Security;
using GarmeFen.Portal.Controllers;
using GarmeFen.Portal.Helpers;
using Moq;
using Pelvazo.Time;
using Pelvazo.Web.Core;
using Xunit;

namespace GarmeFen.Portal.Tests
{
    [Collection("PortalStatics")]
    public class HelpMenuControllerTests
    {
        [Fact]
        public void ThePortalContainerResolvesTheHelpMenuAndModelLimitsControllers()
        {
            AppDomain.CurrentDomain.SetData(".appPath", Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..")));
            AppDomain.CurrentDomain.SetData(".appVPath", "/");
            var builder = new PortalContainerBuilderFactory().Create(Mock.Of<GarmeFen.Core.Settings.New.IIsInCloudSetting>());
            builder.RegisterInstance(new AmbientRequestContext(), true).As<IRequestContext>();
            builder.RegisterInstance(Mock.Of<GarmeFen.Core.Logging.ILoggerControl>());
            var container = builder.Build();
            var previous = HttpContext.Current;
            HttpContext.Current = new HttpContext(new HttpRequest("", "http://localhost/", ""), new HttpResponse(TextWriter.Null));
            try
            {
                var scope = container.Resolve<GarmeFen.Portal.Modules.IRequestScopeFactory>()
                    .Create(new RequestContext(new HttpContextWrapper(HttpContext.Current), new RouteData()));
                Assert.NotNull(scope.Resolve<HelpMenuController>());
                Assert.NotNull(scope.Resolve<ModelLimitsApiController>());
                Assert.NotNull(scope.Resolve<ResourceManipulationController>());
            }
            finally
            {
                HttpContext.Current = previous;
            }
        }

        [Fact]
        public async Task TheHelpMenuShowsTheFeedsVisibleItemsWithTheUsersWatchHistory()
        {
            var tags = new HelpTagsResponse { Panes = { "Design" }, SupportedViews = HelpSupportedViewResponse.DesignOnly, DifficultyLevel = HelpDifficultyResponse.Advanced };
            var feed = new HelpItemsResponse
            {
                HowToLinks =
                {
                    new HelpLinkResponse { Id = "l1", Title = "Shown", Link = "https://help.example/1", Tags = tags },
                    new HelpLinkResponse { Id = "l2", Title = "Hidden", Hidden = true, Tags = tags },
                },
                HelpVideos =
                {
                    new HelpVideoResponse
                    {
                        Id = "v1", WatchId = "w1", CategoryId = "c1", Title = "Intro", Tags = tags,
                        Video = new HelpBlobResponse { BlobUrl = "intro.mp4", DurationSeconds = 125 },
                        Poster = new HelpBlobResponse { BlobUrl = "intro.png" }, Thumbnail = new HelpBlobResponse { BlobUrl = "intro-small.png" },
                    },
                },
                Categories = { new HelpCategoryResponse { Id = "c1", Caption = "Basics" } },
            };
            var watched = new DateTimeOffset(2026, 12, 1, 10, 0, 0, TimeSpan.Zero);
            IReadOnlyDictionary<string, DateTimeOffset> history = new Dictionary<string, DateTimeOffset> { ["w1"] = watched };
            var controller = new HelpMenuController(
                Mock.Of<IApiServiceClient>(c => c.HelpItems(It.IsAny<CancellationToken>()) == Task.FromResult(feed)),
                Mock.Of<IAboutItemsProvider>(p => p.GetAboutItems() == new List<AboutItem>()),
                Mock.Of<IUserProvider>(u => u.User == new User("Ann", "Ann", "ann", "ann", null)),
                Mock.Of<IWatchHistoryRepository>(r => r.GetUserWatchHistory("ann") == history),
                Mock.Of<IClock>());

            var menu = (await controller.Content(CancellationToken.None)).Data;

            var link = Assert.Single(menu.HelpItems.HowToLinks);
            Assert.Equal("Shown", link.Title);
            Assert.Equal(HelpDifficulty.Advanced, link.Tags.DifficultyLevel);
            Assert.Equal(HelpSupportedView.DesignOnly, link.Tags.SupportedViews);
            var video = Assert.Single(menu.HelpItems.HelpVideos);
            Assert.Equal(new VideoLength(2, 5), video.Length);
            Assert.Equal(watched.ToLocalTime().DateTime, video.LastWatched);
            Assert.Equal("Basics", menu.HelpItems.Categories.Single().Caption);
        }
    }
}
