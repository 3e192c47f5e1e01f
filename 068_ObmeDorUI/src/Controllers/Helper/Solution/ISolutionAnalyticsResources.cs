/*
 * Exposes a solution's analytics resources two ways: query part containers specifically, and all
 * resources typed as the base Resource.
 */
using System.Collections.Generic;
using GarmeFen.Core.Resources;

namespace ObmeDor.UI.Controllers.Helper.Solution
{
    public interface ISolutionAnalyticsResources
    {
        IReadOnlyList<QueryPartContainerResource> QueryPartContainerResources { get; }
        IReadOnlyList<Resource> AllResources { get; }
    }
}
