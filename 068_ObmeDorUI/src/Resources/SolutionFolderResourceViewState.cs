/*
 * View state for a solution folder resource; the constructor only forwards the resource and
 * view-state key to its base class.
 */
using Pelvazo.Web.Core.Resources;

namespace ObmeDor.UI.Resources
{
    internal class SolutionFolderResourceViewState : ModellerResourceViewState<SolutionFolderResource>,
        ISolutionFolderResourceViewState
    {
        public SolutionFolderResourceViewState(SolutionFolderResource resource, ViewStateKey viewStateKey)
            : base(resource, viewStateKey)
        {
        }
    }
}
