/*
 * Adds to the base provider's reference list the persisted references that each readable
 * referenced resource itself requires, and drops repeats.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Attributes;
using GarmeFen.Core.Resources;
using Pelvazo.Collections;

namespace GarmeFen.Resources.Resolutions
{
    /// <summary>
    ///     Reports missing resource IDs /or resource references are relevant in the current
    ///     ResourceContext.
    /// </summary>
    public class ResourceIdAndReferencesMissingMembersProvider : ResourceIdMissingMembersProvider
    {
        [ForXmlSerializationOnly]
        public ResourceIdAndReferencesMissingMembersProvider()
        {
        }

        public ResourceIdAndReferencesMissingMembersProvider(IEnumerable<Guid> resourceIds)
        {
            ResourceIds = resourceIds.ToList();
        }

        protected override IReadOnlyList<IResourceReference> BuildReferences()
        {
            var initialReferences = base.BuildReferences().ToList();

            // A reference whose ResourceForRead is null adds nothing. Only the first level is
            // expanded: the requirements of the added references are not followed further.
            return initialReferences.Concat(initialReferences.SelectMany(rr => (rr.ResourceForRead?.GetRequiredPersistedReferences(true)).EmptyIfNull())).Distinct().ToList();
        }
    }
}
