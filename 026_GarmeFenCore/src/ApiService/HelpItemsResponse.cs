using System;
using System.Collections.Generic;

namespace GarmeFen.Core.ApiService
{
    // The API service's help feed and Q&A sessions as the portal's help menu reads them (written from
    // HelpMenuController, the only caller). Lists start empty rather than null, as in WelcomeServiceResponse.

    /// <summary>The help feed: how-to and reference links, videos and the video categories.</summary>
    public class HelpItemsResponse
    {
        public List<HelpLinkResponse> HowToLinks { get; set; } = new List<HelpLinkResponse>();
        public List<HelpLinkResponse> ReferenceLinks { get; set; } = new List<HelpLinkResponse>();
        public List<HelpVideoResponse> HelpVideos { get; set; } = new List<HelpVideoResponse>();
        public List<HelpCategoryResponse> Categories { get; set; } = new List<HelpCategoryResponse>();
    }

    public class HelpCategoryResponse
    {
        public string Id { get; set; }
        public string Caption { get; set; }
    }

    public class HelpLinkResponse
    {
        public string Id { get; set; }
        public string Title { get; set; }
        public string Link { get; set; }
        public bool Hidden { get; set; }
        public HelpTagsResponse Tags { get; set; }
    }

    public class HelpVideoResponse
    {
        public string Id { get; set; }
        /// <summary>The id the user's watch history is kept under.</summary>
        public string WatchId { get; set; }
        public string CategoryId { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public bool Hidden { get; set; }
        public HelpBlobResponse Video { get; set; }
        public HelpBlobResponse Poster { get; set; }
        public HelpBlobResponse Thumbnail { get; set; }
        /// <summary>Optional.</summary>
        public HelpBlobResponse Subtitles { get; set; }
        /// <summary>Optional.</summary>
        public HelpBlobResponse Chapters { get; set; }
        public HelpTagsResponse Tags { get; set; }
    }

    /// <summary>A file the service hosts; a video's blob also carries its length when known.</summary>
    public class HelpBlobResponse
    {
        public string BlobUrl { get; set; }
        public int? DurationSeconds { get; set; }
    }

    public class HelpTagsResponse
    {
        public List<string> Panes { get; set; } = new List<string>();
        public List<string> Solutions { get; set; } = new List<string>();
        /// <summary>Optional: the release the item is about.</summary>
        public ShortVersionResponse Release { get; set; }
        public HelpSupportedViewResponse SupportedViews { get; set; }
        public HelpDifficultyResponse DifficultyLevel { get; set; }
    }

    public class ShortVersionResponse
    {
        public int Major { get; set; }
        public int Minor { get; set; }
    }

    /// <summary>Converted by name to the portal's HelpSupportedView.</summary>
    public enum HelpSupportedViewResponse { ViewOnly, DesignOnly, Any }

    /// <summary>Converted by name to the portal's HelpDifficulty.</summary>
    public enum HelpDifficultyResponse { None, Basic, Intermediate, Advanced }

    /// <summary>The scheduled Q&amp;A sessions.</summary>
    public class QAndASessionsResponse
    {
        public List<QAndASessionResponse> Sessions { get; set; } = new List<QAndASessionResponse>();
    }

    public class QAndASessionResponse
    {
        public string Title { get; set; }
        public DateTime Start { get; set; }
        public DateTime? End { get; set; }
        /// <summary>A recurring session repeats weekly from Start.</summary>
        public bool? IsRecurring { get; set; }
        public string Location { get; set; }
        public string Description { get; set; }
        public string JoinLink { get; set; }
    }
}
