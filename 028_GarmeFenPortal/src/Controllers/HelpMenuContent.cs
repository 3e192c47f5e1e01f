using System;
using System.Collections.Generic;
using GarmeFen.Portal.Helpers;
using Pelvazo.Attributes;

namespace GarmeFen.Portal.Controllers
{
    // The help menu as the client gets it (written from HelpMenuController, which builds each of these from the
    // API service's help feed and the user's watch history).

    /// <summary>The help menu: the feed's items and the About entries.</summary>
    [UsedInTypeScript]
    public record HelpMenuContent(HelpItems HelpItems, IReadOnlyList<AboutItem> AboutItems);

    /// <summary>The visible links and videos of the help feed, and the video categories.</summary>
    [UsedInTypeScript]
    public record HelpItems(
        IEnumerable<HelpLink> HowToLinks,
        IEnumerable<HelpLink> ReferenceLinks,
        IEnumerable<HelpVideo> HelpVideos,
        IEnumerable<HelpCategory> Categories);

    [UsedInTypeScript]
    public record HelpCategory(string Id, string Caption);

    [UsedInTypeScript]
    public record HelpLink(string Id, string Title, string Link, HelpTags Tags);

    /// <summary>
    /// A help video: its files (subtitles and chapters optional), its length when known and when this user last
    /// watched it (null: never).
    /// </summary>
    [UsedInTypeScript]
    public record HelpVideo(
        string Id,
        string WatchId,
        string CategoryId,
        string Title,
        string Description,
        string VideoUrl,
        string PosterUrl,
        string ThumbnailUrl,
        string SubtitlesUrl,
        string ChaptersUrl,
        VideoLength Length,
        DateTime? LastWatched,
        HelpTags Tags);

    /// <summary>Where and for whom an item applies: panes, solutions, release (optional), views and difficulty.</summary>
    [UsedInTypeScript]
    public record HelpTags(
        IReadOnlyList<string> Panes,
        IReadOnlyList<string> Solutions,
        ShortVersion Release,
        HelpSupportedView SupportedViews,
        HelpDifficulty DifficultyLevel);

    /// <summary>A video's length in whole minutes and the seconds past them.</summary>
    [UsedInTypeScript]
    public record VideoLength(int Minutes, int Seconds)
    {
        public static VideoLength FromSeconds(int totalSeconds) => new(totalSeconds / 60, totalSeconds % 60);
    }

    /// <summary>The Q&amp;A sessions still to come, recurring ones at their next date.</summary>
    [UsedInTypeScript]
    public record QAndASessions(IReadOnlyList<QAndASession> Sessions);
}
