/*
 * Initializes one dashboard cell by instance id, given the dashboard and the cell view states
 * keyed by Guid.
 */
using System;
using System.Collections.Generic;
using GarmeFen.Resources.Dashboards;

namespace GarmeFen.Portal.ViewStates
{
	public interface IDashboardCellViewStateInitializer
	{
		void Initialize(Dashboard dashboard, Guid cellInstanceId, IDictionary<Guid, DashboardCellViewState> cellViewStates);
	}
}
