/*
 * Tests the help menu controller: its help content is built from a mocked help feed, the user's
 * watch history and the signed-in user, and its Q&A sessions are built from a mocked session feed
 * and a fixed clock. Each test creates the controller with five collaborators and mocks only the
 * ones its action reads. The other mocks come from Mock.Of, so any member a test does not set up
 * returns its default. The assertions cover the mapping into view models: response enums become
 * portal enums, hidden links are dropped, video durations become minutes and seconds, and watch
 * times are turned into local time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GarmeFen.Core.ApiService;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Security;
using GarmeFen.Portal.Controllers;
using GarmeFen.Portal.Helpers;
using Moq;
using Pelvazo.Time;
using Xunit;

namespace GarmeFen.Portal.Tests
{
    /// <summary>
    /// xUnit runs the classes in the "PortalStatics" collection one after another. The other
    /// classes in that collection assign process-wide statics such as
    /// ResourceTypeInfoManager.Instance and PolicyHelper.Static.
    /// </summary>
    [Collection("PortalStatics")]
    public class HelpMenuControllerTests
    {
        [Fact]
        public async Task TheHelpMenuShowsTheFeedsVisibleItemsWithTheUsersWatchHistory()
        {
            // One tag set is shared by every item, so the assertions on link tags also show how
            // each response enum maps to its portal enum (Advanced to Advanced, DesignOnly to
            // DesignOnly).
            var tags = new HelpTagsResponse { Panes = { "Design" }, SupportedViews = HelpSupportedViewResponse.DesignOnly, DifficultyLevel = HelpDifficultyResponse.Advanced };
            // The feed holds one visible link and one hidden link. The single link asserted below
            // shows that items with Hidden set never reach the menu.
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
                        // Id and WatchId differ on purpose. The history below is keyed by "w1", so
                        // a LastWatched value on the model proves the lookup uses WatchId.
                        // CategoryId "c1" matches the one category in the feed.
                        Id = "v1", WatchId = "w1", CategoryId = "c1", Title = "Intro", Tags = tags,
                        Video = new HelpBlobResponse { BlobUrl = "intro.mp4", DurationSeconds = 125 },
                        Poster = new HelpBlobResponse { BlobUrl = "intro.png" }, Thumbnail = new HelpBlobResponse { BlobUrl = "intro-small.png" },
                    },
                },
                Categories = { new HelpCategoryResponse { Id = "c1", Caption = "Basics" } },
            };
            // The watch time has a zero offset. The assertion compares it with
            // ToLocalTime().DateTime, so the model carries the server's local wall-clock time with
            // the offset dropped.
            var watched = new DateTimeOffset(2026, 12, 1, 10, 0, 0, TimeSpan.Zero);
            IReadOnlyDictionary<string, DateTimeOffset> history = new Dictionary<string, DateTimeOffset> { ["w1"] = watched };
            // Each == in a Mock.Of expression sets up that member's return value. The
            // watch-history repository answers only for "ann", so the history reaches the model
            // only if the controller looks it up with the user's "ann" values.
            var controller = new HelpMenuController(
                Mock.Of<IApiServiceClient>(c => c.HelpItems(It.IsAny<CancellationToken>()) == Task.FromResult(feed)),
                Mock.Of<IAboutItemsProvider>(p => p.GetAboutItems() == new List<AboutItem>()),
                Mock.Of<IUserProvider>(u => u.User == new User("Ann", "Ann", "ann", "ann", null)),
                Mock.Of<IWatchHistoryRepository>(r => r.GetUserWatchHistory("ann") == history),
                Mock.Of<IClock>());

            // Content returns a JSON-style result, and its Data holds the menu model.
            var menu = (await controller.Content(CancellationToken.None)).Data;

            // Assert.Single both checks that exactly one link is left and returns it.
            var link = Assert.Single(menu.HelpItems.HowToLinks);
            Assert.Equal("Shown", link.Title);
            Assert.Equal(HelpDifficulty.Advanced, link.Tags.DifficultyLevel);
            Assert.Equal(HelpSupportedView.DesignOnly, link.Tags.SupportedViews);
            var video = Assert.Single(menu.HelpItems.HelpVideos);
            // 125 seconds is 2 × 60 + 5, so the expected length is 2 minutes 5 seconds.
            Assert.Equal(new VideoLength(2, 5), video.Length);
            Assert.Equal(watched.ToLocalTime().DateTime, video.LastWatched);
            Assert.Equal("Basics", menu.HelpItems.Categories.Single().Caption);
        }

        /// <summary>
        /// The recurring session's first occurrence is on the same weekday and at the same times as
        /// the clock's day. The test therefore pins the case where the current occurrence has
        /// already started.
        /// </summary>
        [Fact]
        public async Task AWeeklySessionInProgressIsShownNextWeekEndingAnHourAfterItStarts()
        {
            // Wednesday 16 December 2026, 10:30: the Wednesday 10:00-11:00 session is running.
            var now = new DateTime(2026, 12, 16, 10, 30, 0, DateTimeKind.Utc);
            // The session's Start and End lie long before the clock's time. The controller must
            // carry the recurring slot forward to a later week rather than return the stored
            // times.
            var feed = new QAndASessionsResponse
            {
                Sessions =
                {
                    new QAndASessionResponse
                    {
                        // IsRecurring decides whether the stored times are projected onto the
                        // calendar. A session without it would be handled as a one-off.
                        Title = "Weekly Q&A", IsRecurring = true,
                        Start = new DateTime(2026, 1, 7, 10, 0, 0, DateTimeKind.Utc), End = new DateTime(2026, 1, 7, 11, 0, 0, DateTimeKind.Utc),
                    },
                },
            };
            // GetQAndASession reads only the session feed and the clock, so the other
            // collaborators are bare mocks.
            var controller = new HelpMenuController(
                Mock.Of<IApiServiceClient>(c => c.GetQAndASessions(It.IsAny<CancellationToken>()) == Task.FromResult(feed)),
                Mock.Of<IAboutItemsProvider>(),
                Mock.Of<IUserProvider>(),
                Mock.Of<IWatchHistoryRepository>(),
                Mock.Of<IClock>(c => c.UtcNow == now));

            // The single result shows that the occurrence already in progress is not listed next
            // to the following one.
            var session = Assert.Single((await controller.GetQAndASession(CancellationToken.None)).Data.Sessions);

            // The expected start is seven days after the clock's day at 10:00, and the end is an
            // hour later, which keeps the stored one-hour length. DateTime equality compares ticks
            // only, so the missing DateTimeKind here does not affect the result.
            Assert.Equal(new DateTime(2026, 12, 23, 10, 0, 0), session.Start);
            Assert.Equal(new DateTime(2026, 12, 23, 11, 0, 0), session.End);
        }
    }
}
