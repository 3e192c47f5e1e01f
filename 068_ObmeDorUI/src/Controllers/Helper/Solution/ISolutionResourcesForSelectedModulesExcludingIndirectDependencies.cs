/*
 * Exposes the resources for the selected modules as an enumerable sequence.
 */
using System.Collections.Generic;
using GarmeFen.Core.Resources;

namespace ObmeDor.UI.Controllers.Helper.Solution
{
    public interface ISolutionResourcesForSelectedModulesExcludingIndirectDependencies
    {
        IEnumerable<Resource> ResourcesForSelectedModules { get; }
    }
}
