/*
 * Creates a dashboard cell view model from a cell id, a view state and possibly null cell info.
 */
using System;
using GarmeFen.Resources.Dashboards;
using GarmeFen.Portal.ViewStates;

namespace GarmeFen.Portal.Models;

public interface IDashboardCellViewModelFactory
{
    DashboardCellViewModel Create(
        Guid cellId,
        IDashboardCellInfo? cellInfo,
        DashboardCellViewState viewState);
}
