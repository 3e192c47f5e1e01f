/*
 * Carries a read-only map of old unique ids to new ones; NothingRemapped is a shared instance
 * whose map is empty.
 */
using System;
using System.Collections.Generic;

namespace GarmeFen.Core.Resources
{
    public class RemapResult
    {
        public static readonly RemapResult NothingRemapped = new RemapResult();

        /// <summary>
        /// A null argument becomes an empty dictionary, so RemappedUniqueIds is never null.
        /// </summary>
        public RemapResult(IReadOnlyDictionary<Guid, Guid> remappedUniqueIds = null) =>
            RemappedUniqueIds = remappedUniqueIds ?? new Dictionary<Guid, Guid>();

        public IReadOnlyDictionary<Guid, Guid> RemappedUniqueIds { get; }
    }
}
