/*
 * Exposes resources for the selected modules: a read-only list of all required ones plus separate
 * enumerable model and analytics sequences.
 */
using System.Collections.Generic;
using GarmeFen.Core.Resources;

namespace ObmeDor.UI.Controllers.Helper.Solution
{
    public interface ISolutionResourcesForSelectedModules
    {
        IReadOnlyList<Resource> AllRequiredResources { get; }
        IEnumerable<Resource> RequiredModelResources { get; }
        IEnumerable<Resource> RequiredAnalyticsResources { get; }
    }
}
