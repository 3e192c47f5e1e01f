/*
 * Resource view state that also carries a summary view state, used for conflict views.
 */
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Conflicts
{
    public interface IConflictResourceViewState : IResourceViewState
    {
        ResourceSummaryViewState SummaryViewState { get; }
    }
}
