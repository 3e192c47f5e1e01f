/*
 * Holds view state for a conflict resource and, while it is being built, creates a summary view
 * state for its original and incoming resources under the same view-state key.
 */
using GarmeFen.Core.Resources.Conflicts;
using Pelvazo.Web.Core.Models.Summaries;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Conflicts
{
    public class ConflictResourceViewState : ResourceViewState<ConflictResource>, IConflictResourceViewState
    {
        public ConflictResourceViewState(ConflictResource resource, ViewStateKey viewStateKey)
            : base(resource, viewStateKey)
        {
            // Reads the Id of both OriginalResource and IncomingResource, so construction throws a
            // NullReferenceException if either of them is null.
            SummaryViewState = new ResourceSummaryViewState(viewStateKey,
                new PersistedResourceSummary(resource.OriginalResource.Id),
                new PersistedResourceSummary(resource.IncomingResource.Id));
        }

        public ResourceSummaryViewState SummaryViewState { get; }
    }
}
