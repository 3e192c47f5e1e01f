/*
 * Creates the resource view state for a dashboard cell under a given view state key.
 */
using GarmeFen.Core;
using GarmeFen.Resources.Dashboards;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal.ViewStates
{
	public interface IDashboardCellViewStateFactory
    {
		IResourceViewState Create(DashboardCellInfo cellInfo, ViewStateKey viewStateKey);
    }
}
