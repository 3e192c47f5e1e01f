/*
 * Refers to a stored resource by id, optionally pinned to a revision time (null when none is
 * given), and routes visitors to their overload for this type.
 */
using System;

namespace Pelvazo.Web.Core.Models.Summaries
{
    public class PersistedResourceSummary : IResourceSummaryReference
    {
        public PersistedResourceSummary(Guid resourceId, DateTimeOffset? revisionTime = null)
        {
            ResourceId = resourceId;
            RevisionTime = revisionTime;
        }

        public Guid ResourceId { get; }

        public DateTimeOffset? RevisionTime { get; }

        public T Accept<T>(IResourceSummaryReferenceVisitor<T> visitor) => visitor.Visit(this);
    }
}
