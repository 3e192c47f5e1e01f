/*
 * Immutable outcome of an import: references to the imported resources, plus a map from old
 * resource Ids to the new Ids they were given.
 */
using System;
using System.Collections.Generic;

namespace GarmeFen.Core.Resources
{
    public class ImportResult
    {
        public ImportResult(
            IEnumerable<IResourceReference> importedResources,
            IReadOnlyDictionary<Guid, Guid> oldToNewResourceIdMap
        )
        {
            // Both arguments are stored as given; no copy is made and no null check is done.
            ImportedResources = importedResources;
            OldToNewResourceIdMap = oldToNewResourceIdMap;
        }

        public IEnumerable<IResourceReference> ImportedResources { get; }
        public IReadOnlyDictionary<Guid, Guid> OldToNewResourceIdMap { get; }
    }
}
