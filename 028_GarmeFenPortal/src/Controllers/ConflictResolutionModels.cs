using System;
using System.Collections.Generic;
using Pelvazo.Attributes;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace GarmeFen.Portal.Controllers
{
    // The requests and replies of ConflictResolutionController (written from its actions).

    /// <summary>A resource's history: its revisions and those of its descendants (deletions too), and its checkpoints.</summary>
    [UsedInTypeScript]
    public class ResourceHistoryInfo
    {
        public List<RevisionInfo> History { get; set; }
        public List<CheckpointInfo> Checkpoints { get; set; }
        /// <summary>True when a revision of a descendant is listed.</summary>
        public bool IncludesDescendants { get; set; }
    }

    /// <summary>One revision (or deletion) in a history list.</summary>
    [UsedInTypeScript]
    public record RevisionInfo(
        Guid ResourceId,
        DateTime? SavedTime,
        string ModifiedBy,
        string? ModifiedByDisplayId,
        string Name,
        string FolderPath,
        string IconUrl,
        bool IsFolder,
        bool IsConflicted,
        bool UserModified,
        bool ResourceExists);

    /// <summary>A checkpoint in a history list; CreatedByUserId is null when the creator is no longer known.</summary>
    [UsedInTypeScript]
    public record CheckpointInfo(
        int CheckpointId,
        string Name,
        string Description,
        DateTime CreatedTime,
        string CreatedBy,
        string? CreatedByUserId);

    /// <summary>The versions of a conflict (or of a comparison) and the summary of their differences.</summary>
    [UsedInTypeScript]
    public class ConflictInfo
    {
        public string ResourceIconName { get; set; }
        public string ResourceIconUrl { get; set; }
        public RevisionInfo? BaseRevision { get; set; }
        public RevisionInfo? PreviousRevision { get; set; }
        public RevisionInfo? UpdatedRevision { get; set; }
        public RevisionInfo? FinalRevision { get; set; }
        public IEnumerable<ISummaryNode> SummaryNodes { get; set; }
    }

    /// <summary>The conflict of a resource as it stood at AsAt (now when null).</summary>
    [UsedInTypeScript]
    public class ConflictInfoRequest
    {
        public Guid ResourceId { get; set; }
        public DateTime? AsAt { get; set; }
    }

    /// <summary>Two points of a resource's history to compare.</summary>
    [UsedInTypeScript]
    public record ComparisonInfoRequest(Guid ResourceId, IResourceHistoryReference FromVersion, IResourceHistoryReference ToVersion);

    /// <summary>What a rollback will do, for the client to confirm and send back as a RollBackRequest.</summary>
    [UsedInTypeScript]
    public class PreliminaryRollBackResult
    {
        public Guid ResourceId { get; set; }
        public DateTime SavedTime { get; set; }
        public bool IncludeSubResources { get; set; }
        /// <summary>The folder the restored resource goes into: its current parent; null when that can't be read.</summary>
        public Guid? Parent { get; set; }
    }

    /// <summary>Restore a resource (and, with IncludeSubResources, its descendants) as it stood at SavedTime, under Parent.</summary>
    [UsedInTypeScript]
    public class RollBackRequest
    {
        public Guid ResourceId { get; set; }
        public DateTime SavedTime { get; set; }
        public bool IncludeSubResources { get; set; }
        public Guid Parent { get; set; }
    }
}
