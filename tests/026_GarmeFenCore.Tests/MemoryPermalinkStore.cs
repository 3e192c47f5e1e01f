/*
 * Keeps permalinks in a dictionary keyed by link id, so setting a link whose id is already stored
 * replaces the earlier one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Persistence;

namespace GarmeFen.Core.Tests
{
    /// <summary>The permalink store in memory, for the permalink tests.</summary>
    internal class MemoryPermalinkStore : IPermalinkStore
    {
        public readonly Dictionary<string, PermalinkRecord> Links = new();
        /// <summary>
        /// An unknown link id reads as null.
        /// </summary>
        public PermalinkRecord Get(string linkId) => Links.TryGetValue(linkId, out var l) ? l : null;
        public void Set(PermalinkRecord link) => Links[link.LinkId] = link;
        public void Remove(string linkId) => Links.Remove(linkId);
        /// <summary>
        /// Scans every stored link and copies those of the given resource into a new list.
        /// </summary>
        public IReadOnlyCollection<PermalinkRecord> LinksForResource(Guid resourceId) => Links.Values.Where(l => l.ResourceId == resourceId).ToList();
        public void RemoveLinksForResource(Guid resourceId) { }
    }
}
