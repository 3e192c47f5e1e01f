/*
 * Builds an initialize-model job for the given read-only list of module names.
 */
using System.Collections.Generic;

namespace ObmeDor.UI.Controllers.Helper.ModelCreation
{
    public interface IInitializeModelJobFactory
    {
        IInitializeModelJob CreateInitializeModelJob(IReadOnlyList<string> moduleNames);
    }
}
