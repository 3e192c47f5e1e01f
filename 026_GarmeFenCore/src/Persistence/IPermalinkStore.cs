/*
 * Store for PermalinkRecord values keyed by a string link id, with listing and bulk removal by the
 * Guid of the linked resource.
 */
using System;
using System.Collections.Generic;

namespace GarmeFen.Core.Persistence
{
    public interface IPermalinkStore
    {
        PermalinkRecord Get(string linkId);
        void Set(PermalinkRecord link);
        void Remove(string linkId);
        IReadOnlyCollection<PermalinkRecord> LinksForResource(Guid resourceId);
        void RemoveLinksForResource(Guid resourceId);
    }
}
