/*
 * Returns a DeploySolutionJob built for the given read-only list of module names.
 */
using System.Collections.Generic;

namespace ObmeDor.UI.Controllers.Helper.Solution
{
    public interface IImportSolutionJobFactory
    {
        DeploySolutionJob CreateImportSolutionJob(IReadOnlyList<string> moduleNames);
    }
}
