/*
 * Serves help-menu content and Q&A session listings as JSON built for TypeScript clients, and
 * records which help videos the current user has watched. Content fetches the help feed from the
 * API client, drops hidden links and videos, and attaches the user's watch times from the
 * repository to each video; about items come from a separate provider. GetQAndASession drops past
 * sessions, then moves recurring ones to their next weekly occurrence through
 * RecurringSessionHelper, which reads the injected clock. A null API response raises one of the
 * two not-found exceptions. The user id always comes from casting the provider's User to
 * SecurityPrincipal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Mvc;
using Pelvazo.Attributes;
using GarmeFen.Core.ApiService;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Security;
using GarmeFen.Portal.Helpers;
using Pelvazo.Time;
using Pelvazo.Text;
using Pelvazo.Utilities;
using Pelvazo.Web.Core.Mvc;

namespace GarmeFen.Portal.Controllers
{
    [TypeScriptService]
    public class HelpMenuController : Controller
    {
        private readonly IApiServiceClient _apiService;
        private readonly IAboutItemsProvider _aboutItemsProvider;
        private readonly IUserProvider _userProvider;
        private readonly IWatchHistoryRepository _watchHistoryRepository;
        /// <summary>
        /// Only the recurring-session adjustment reads this clock; the session filter in
        /// GetQAndASession compares against DateTime.UtcNow.
        /// </summary>
        private readonly IClock _clock;

        public HelpMenuController(IApiServiceClient apiService , IAboutItemsProvider aboutItemsProvider , IUserProvider userProvider , IWatchHistoryRepository watchHistoryRepository , IClock clock)
        {
            _apiService = apiService;
            _aboutItemsProvider = aboutItemsProvider;
            _userProvider = userProvider;
            _watchHistoryRepository = watchHistoryRepository;
            _clock = clock;
        }

        public async Task <JsonNetResult <HelpMenuContent>> Content(CancellationToken cancellationToken)
        {
            var response = await _apiService.HelpItems(cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
            // A missing feed ends the request with an exception rather than returning an empty
            // menu.
            if (response == null) throw new HelpFeedNotFoundException();

            return JsonNetResult.CreateForTypeScript(
                new HelpMenuContent(
                    BuildHelpItems(response) ,
                    _aboutItemsProvider.GetAboutItems().ToList()));
        }

        public Task SetVideoWatched(string watchId , CancellationToken cancellationToken)
        {
            // The repository call is synchronous, so the method returns an already completed task
            // and the token is not passed on.
            _watchHistoryRepository.SetVideoWatched(((SecurityPrincipal) _userProvider.User).UserId , watchId);
            return Task.CompletedTask;
        }

        public void ResetWatchedVideos()
        {
            _watchHistoryRepository.ResetUserWatchHistory(((SecurityPrincipal) _userProvider.User).UserId);
        }

        public async Task <JsonNetResult <QAndASessions>> GetQAndASession(CancellationToken cancellationToken)
        {
            var response = await _apiService.GetQAndASessions(cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
            if (response == null)
                throw new QAndASessionsNotFoundException();

            return JsonNetResult.CreateForTypeScript(
                new QAndASessions(response.Sessions.Where(session =>
                    {
                        // Recurring sessions are always kept. Sessions with an end are kept while
                        // the end is still ahead. Sessions without an end are kept until one hour
                        // after their start: a 10:00 UTC start is still listed at 10:59 and
                        // dropped at 11:01.
                        if (session.IsRecurring == true) return true;
                        if (session.End != null) return session.End.Value > DateTime.UtcNow;
                        return session.Start
                               > DateTime.UtcNow - TimeSpan.FromHours(value: 1);
                    })
                    .Select(ClientModel)
                    .ToList()));
        }

        private HelpItems BuildHelpItems(HelpItemsResponse response)
        {
            // The history is read once per request and shared by every video conversion below,
            // keyed by watch id.
            var watchHistory = _watchHistoryRepository.GetUserWatchHistory(((SecurityPrincipal) _userProvider.User).UserId);

            // Links and videos marked Hidden are left out, while categories are passed through
            // without any filter.
            return new HelpItems(
                response.HowToLinks.Where(link => !link.Hidden).Select(Convert),
                response.ReferenceLinks.Where(link => !link.Hidden).Select(Convert),
                response.HelpVideos.Where(video => !video.Hidden)
                    .Select(video => Convert(video , watchHistory)),
                response.Categories.Select(c => new HelpCategory(c.Id , c.Caption)));
        }

        private HelpLink Convert(HelpLinkResponse responseItem)
        {
            return new HelpLink(responseItem.Id , responseItem.Title , responseItem.Link , Convert(responseItem.Tags));
        }

        /// <summary>
        /// Video, poster and thumbnail are read unconditionally, while subtitles and chapters are
        /// optional and yield null URLs when absent.
        /// </summary>
        private HelpVideo Convert(HelpVideoResponse responseItem , IReadOnlyDictionary <string, DateTimeOffset> watchHistory)
        {
            return new HelpVideo(
                responseItem.Id ,
                responseItem.WatchId ,
                responseItem.CategoryId ,
                responseItem.Title ,
                responseItem.Description ,
                responseItem.Video.BlobUrl ,
                responseItem.Poster.BlobUrl ,
                responseItem.Thumbnail.BlobUrl ,
                responseItem.Subtitles?.BlobUrl ,
                responseItem.Chapters?.BlobUrl ,
                responseItem.Video.DurationSeconds.SafeStruct(VideoLength.FromSeconds) ,
                GetLastWatchedTime(responseItem , watchHistory) ,
                Convert(responseItem.Tags));
        }

        private HelpTags Convert(HelpTagsResponse responseItem)
        {
            return new HelpTags(responseItem.Panes ,
                                responseItem.Solutions ,
                                Convert(responseItem.Release) ,
                                responseItem.SupportedViews.ConvertByName <HelpSupportedView>() ,
                                responseItem.DifficultyLevel.ConvertByName <HelpDifficulty>());
        }

        /// <summary>
        /// A missing release gives a null ShortVersion instead of an exception.
        /// </summary>
        private ShortVersion Convert(ShortVersionResponse responseItemRelease)
        {
            return responseItemRelease != null
                ? new ShortVersion(responseItemRelease.Major , responseItemRelease.Minor)
                : null;
        }

        private static DateTime? GetLastWatchedTime(HelpVideoResponse responseItem , IReadOnlyDictionary <string, DateTimeOffset> watchHistory)
        {
            // The stored offset time is converted to the server's local time and then stripped to
            // a plain DateTime; a video absent from the history yields null.
            return watchHistory.TryGetValue(responseItem.WatchId , out var watchTime) ? watchTime.ToLocalTime().DateTime : (DateTime?) null;
        }

        private QAndASession ClientModel(QAndASessionResponse responseItem)
        {
            // Only recurring sessions are moved. A one-off session keeps its scheduled start.
            var start = responseItem.IsRecurring == true
                ? RecurringSessionHelper.AdjustRecurringSessionForCurrentWeek(responseItem.Start , _clock)
                : responseItem.Start;

            // For recurring sessions the end is placed after the moved start, keeping the
            // session's original duration.
            var end = responseItem.End == null
                ? null
                : responseItem.IsRecurring == true
                    ? (DateTime?) start.Add(responseItem.End.Value - responseItem.Start)
                    : responseItem.End;

            // The duration always comes from the original start and end, so it is null exactly
            // when there is no end. For example, 09:00 to 10:30 gives 1h30, and a recurring copy
            // moved to next Tuesday 09:00 ends at 10:30.
            return new QAndASession(responseItem.Title ,
                                    start ,
                                    end ,
                                    responseItem.End == null ? (TimeSpan?) null : responseItem.End.Value - responseItem.Start ,
                                    responseItem.Location ,
                                    responseItem.Description ,
                                    responseItem.JoinLink);
        }
    }

    public static class RecurringSessionHelper
    {
        /// <summary>
        /// Returns the session's weekday and time in the current Sunday-based week, or one week
        /// later if that moment has already passed. For example, with now on Wednesday at 12:00, a
        /// Friday 09:00 session maps to this Friday, and a Wednesday 09:00 session maps to next
        /// Wednesday. A result exactly equal to now is kept.
        /// </summary>
        public static DateTime AdjustRecurringSessionForCurrentWeek(DateTime scheduledDate , IClock clock)
        {
            var adjustedDate = AdjustToSameWeek(clock.UtcNow , scheduledDate);
            if (adjustedDate < clock.UtcNow)
            {
                return adjustedDate.AddDays(7);
            }

            return adjustedDate;
        }

        /// <summary>
        /// startOfWeek always falls on a Sunday, so its DayOfWeek is 0 and daysOffset equals the
        /// scheduled weekday's number (0 to 6). Only the scheduled date's weekday and time of day
        /// are used.
        /// </summary>
        private static DateTime AdjustToSameWeek(DateTime currentDate , DateTime scheduledDate)
        {
            // Find the start of the current week (Sunday).
            var startOfWeek = currentDate.AddDays(-(int) currentDate.DayOfWeek);
            // Calculate the offset from Sunday to the scheduled day.
            var daysOffset = (int) scheduledDate.DayOfWeek - (int) startOfWeek.DayOfWeek;
            // Add the offset to the start of the week.
            var dateInCurrentWeek = startOfWeek.AddDays(daysOffset);
            // Combine the date and time.
            return dateInCurrentWeek.Date.Add(scheduledDate.TimeOfDay);
        }
    }

    /// <summary>
    /// Content throws this when the API client returns no help feed.
    /// </summary>
    public class HelpFeedNotFoundException : Exception
    {
        public HelpFeedNotFoundException() : base("Could not find help feed items")
        {
        }
    }

    /// <summary>
    /// GetQAndASession throws this when the API client returns no session list.
    /// </summary>
    public class QAndASessionsNotFoundException : Exception
    {
        public QAndASessionsNotFoundException() : base("Could not find Q&A items")
        {
        }
    }
}
