/*
 * Dashboard view state with a slicer and per-cell view states keyed by Guid. Resource is
 * redeclared to return a Dashboard.
 */
using System;
using System.Collections.Generic;
using GarmeFen.Resources.Dashboards;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal.ViewStates
{
	public interface IDashboardViewState : 
        IResourceViewState, 
        IViewStateWithSlicer
    {
		IDictionary<Guid, DashboardCellViewState> CellViewStates { get; }
		new Dashboard Resource { get; }
	}
}
