/*
 * Creates one view state per dashboard cell in two passes. The first pass builds every
 * DashboardCellViewState keyed by cell instance id, with their keys nested under the dashboard
 * key. The second pass calls the initializer for each cell and passes it the complete dictionary,
 * so one cell's initialization can reach any other cell's view state.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using GarmeFen.Resources.Dashboards;
using GarmeFen.Resources.Query.Filters;
using GarmeFen.Resources.Slicers;
using Pelvazo.Collections;
using Pelvazo.Query;
using Pelvazo.Query.Connections;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal.ViewStates
{
	public class DashboardCellViewStateBuilder
	{
		private readonly IDashboardCellViewStateFactory cellViewStateFactory;
		private readonly IDashboardCellViewStateInitializer cellViewStateInitializer;
		internal const string ResourceViewStateSuffix  = "resource";

		public DashboardCellViewStateBuilder(IDashboardCellViewStateFactory cellViewStateFactory, IDashboardCellViewStateInitializer cellViewStateInitializer)
		{
			this.cellViewStateFactory = cellViewStateFactory;
			this.cellViewStateInitializer = cellViewStateInitializer;
		}

		public IDictionary<Guid, DashboardCellViewState> CreateCellViewStates(Dashboard dashboard, ViewStateKey dashboardViewStateKey)
		{
			IDictionary<Guid, DashboardCellViewState> viewStates = this.CreateViewStates(dashboard, dashboardViewStateKey);

			// Runs only after the dictionary holds every cell, so no initializer sees a partly
			// built set.
			dashboard.CellInformation.Keys.ForEach(cellInstanceId => this.cellViewStateInitializer.Initialize(dashboard, cellInstanceId, viewStates));

			return viewStates;
		}

		private IDictionary<Guid, DashboardCellViewState> CreateViewStates(Dashboard dashboard, ViewStateKey dashboardViewStateKey)
		{
			return dashboard.CellInformation.ToDictionary(
				cellInfo => cellInfo.Key,
				cellInfo => this.CreateViewState(dashboardViewStateKey, cellInfo.Key, cellInfo.Value)
			);
		}

		private DashboardCellViewState CreateViewState(ViewStateKey dashboardViewStateKey, Guid cellInstanceId, DashboardCellInfo cellInfo)
		{
			// For a dashboard key D and cell id C, the cell key is the child C of D, and the
			// resource key is the child "resource" of that cell key.
			ViewStateKey cellViewStateKey = dashboardViewStateKey.GenerateChild(cellInstanceId.ToString());
			ViewStateKey resourceViewStateKey = cellViewStateKey.GenerateChild(ResourceViewStateSuffix);

			IResourceViewState resourceViewState = this.cellViewStateFactory.Create(cellInfo, resourceViewStateKey);

			// Only resources that are both IFilterable and IHasCubeConnections keep the cell's
			// slicer; any other resource gets a null slicer.
			Slicer cellSlicer = resourceViewState.Resource is IFilterable && resourceViewState.Resource is IHasCubeConnections ? cellInfo.Slicers : null;
			
			return new DashboardCellViewState(cellViewStateKey, resourceViewState, cellSlicer);
		}
    }
}
