/*
 * Returns hierarchy names as a read-only list and takes no pipeline argument.
 */
using System.Collections.Generic;

namespace ObmeDor.Core.DomainModel.Validation.Pipeline
{
    public interface IPipelineHierarchyNamesProvider
    {
        IReadOnlyList<string> GetHierarchyNames();
    }
}
