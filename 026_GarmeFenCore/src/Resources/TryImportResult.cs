/*
 * Immutable outcome of an import attempt: the insertion result, plus any resources that were
 * imported.
 */
using System.Collections.Generic;
using System.Linq;

namespace GarmeFen.Core.Resources
{
    public class TryImportResult
    {
        public TryImportResult(
            InsertionResult result,
            IEnumerable<IResourceReference> importedResources = null
        )
        {
            InsertionResult = result;
            // A null or omitted list becomes an empty sequence, so callers can enumerate
            // ImportedResources without a null check.
            ImportedResources = importedResources ?? Enumerable.Empty<IResourceReference>();
        }

        public InsertionResult InsertionResult { get; }
        public IEnumerable<IResourceReference> ImportedResources { get; }
    }
}
