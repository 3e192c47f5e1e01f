/*
 * Splits solution resources into two read-only lists: model resources and analytics resources.
 */
using System.Collections.Generic;
using GarmeFen.Core.Resources;

namespace ObmeDor.UI.Controllers.Helper.Solution
{
    public interface ISolutionResourcesProvider
    {
        IReadOnlyList<Resource> ModelResources { get; }
        IReadOnlyList<Resource> AnalyticsResources { get; }
    }
}
