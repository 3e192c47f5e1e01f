/*
 * Maps the view state keys of open resources to a read-only list of exported files.
 */
using System.Collections.Generic;
using GarmeFen.Core.Resources;

namespace GarmeFen.Portal.Models.Diagnostics
{
    public interface IOpenResourcesExportProvider
    {
        IReadOnlyList<IFile> Get(IEnumerable<string> openResourcesViewStateKeys);
    }
}
