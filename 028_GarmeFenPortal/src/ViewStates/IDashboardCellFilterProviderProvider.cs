/*
 * Gets filter providers for one dashboard cell, picked by instance id, from the dashboard and
 * every cell view state keyed by Guid. One method serves the cell's resource and the other serves
 * its slicer.
 */
using System;
using System.Collections.Generic;
using GarmeFen.Core;
using GarmeFen.Resources.Dashboards;
using Pelvazo.Query.Filters;

namespace GarmeFen.Portal.ViewStates
{
	public interface IDashboardCellFilterProviderProvider
    {
		IEnumerable<IFilterProvider> GetFilterProvidersForCellResource(Dashboard dashboard, IDictionary<Guid, DashboardCellViewState> cellViewStates, Guid cellInstanceId);
		IEnumerable<IFilterProvider> GetFilterProvidersForCellSlicer(Dashboard dashboard, IDictionary<Guid, DashboardCellViewState> cellViewStates, Guid cellInstanceId);
    }
}
