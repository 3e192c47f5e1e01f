using System;

namespace GarmeFen.Core.Persistence
{
    /// <summary>
    /// One shareable link as the permalink store keeps it (the columns of dbo.Permalink).
    /// </summary>
    public class PermalinkRecord
    {
        public string LinkId { get; set; }
        public string Slug { get; set; }
        public Guid ResourceId { get; set; }
        public Guid OrganizationId { get; set; }
        public DateTimeOffset CreatedAt { get; set; }
        public string CreatedBy { get; set; }
        public string RunAs { get; set; }
        public bool SlicersEnabled { get; set; }
        public bool ExplorationEnabled { get; set; }
    }
}
