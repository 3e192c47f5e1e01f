/*
 * Builds one cell's view model by reading that cell's information and its view state from the
 * shared dashboard view state under the same instance id, then handing both to the factory.
 */
using System;
using GarmeFen.Portal.ViewStates;

namespace GarmeFen.Portal.Models;

public class DashboardCellViewModelBuilder : IDashboardCellViewModelBuilder
{
    private DashboardViewState dashboardViewState;
    private IDashboardCellViewModelFactory dashboardCellViewModelFactory;

    public DashboardCellViewModelBuilder
    (
        DashboardViewState dashboardViewState
        , IDashboardCellViewModelFactory dashboardCellViewModelFactory
    )
    {
        this.dashboardViewState = dashboardViewState;
        this.dashboardCellViewModelFactory = dashboardCellViewModelFactory;
    }

    public DashboardCellViewModel Create(Guid cellInstanceId)
    {
        // DashboardViewModelBuilder passes keys of this same CellInformation, so the view state's
        // CellViewStates must hold an entry for each of those ids too.
        var cell = dashboardViewState.Resource.CellInformation[cellInstanceId];
        var cellViewState = dashboardViewState.CellViewStates[cellInstanceId];
        return dashboardCellViewModelFactory.Create(cellInstanceId, cell, cellViewState);
    }
}
