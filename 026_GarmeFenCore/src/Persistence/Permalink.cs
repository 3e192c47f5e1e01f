using System;

namespace GarmeFen.Core.Persistence
{
    /// <summary>
    /// A shareable link to a resource as the permalinks repository hands it out: who made it,
    /// whom its queries run as, and what its viewers may do.
    /// </summary>
    public class Permalink
    {
        public Permalink(PermalinkRecord record)
        {
            LinkId = record.LinkId?.Trim();
            Slug = record.Slug;
            ResourceId = record.ResourceId;
            OrganizationId = record.OrganizationId;
            CreatedAt = record.CreatedAt;
            CreatedBy = record.CreatedBy;
            RunAs = record.RunAs;
            SlicersEnabled = record.SlicersEnabled;
            ExplorationEnabled = record.ExplorationEnabled;
        }

        public string LinkId { get; }
        public string Slug { get; }
        public Guid ResourceId { get; }
        public Guid OrganizationId { get; }
        public DateTimeOffset CreatedAt { get; }
        public string CreatedBy { get; }
        public string RunAs { get; }

        /// <summary>
        /// Whom the link's queries run as: its run-as user, else the user who made it.
        /// </summary>
        public string EffectiveRunAs => string.IsNullOrEmpty(RunAs) ? CreatedBy : RunAs;
        public bool SlicersEnabled { get; }
        public bool ExplorationEnabled { get; }
    }
}
