/*
 * Builds, without parameters, a read-only list of resources required for the selected solution
 * modules.
 */
using System.Collections.Generic;
using GarmeFen.Core.Resources;

namespace ObmeDor.UI.Controllers.Helper.Solution
{
    public interface IAllRequiredSolutionResourcesForSelectedModulesProvider
    {
        IReadOnlyList<Resource> BuildAllRequiredResources();
    }
}
