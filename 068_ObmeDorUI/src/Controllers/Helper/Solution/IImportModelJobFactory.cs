/*
 * Creates an ImportModelJob for the given read-only list of module names.
 */
using System.Collections.Generic;

namespace ObmeDor.UI.Controllers.Helper.Solution
{
    public interface IImportModelJobFactory
    {
        ImportModelJob CreateJob(IReadOnlyList<string> moduleNames);
    }
}
