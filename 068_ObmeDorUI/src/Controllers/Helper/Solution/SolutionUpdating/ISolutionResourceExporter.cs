/*
 * Exports a prepared resource set and returns the export as a string.
 */
using GarmeFen.Core.Resources;

namespace ObmeDor.UI.Controllers.Helper.Solution.SolutionUpdating
{
    public interface ISolutionResourceExporter
    {
        string ExportResources(IPreparedResourceSet resourceSet);
    }
}
