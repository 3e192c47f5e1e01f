/*
 * Dashboard view state that holds the dashboard slicer and the cell view states keyed by cell id,
 * and exposes the dashboard's accessible connections.
 */
using System;
using System.Collections.Generic;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Resources.Dashboards;
using GarmeFen.Resources.Slicers;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal.ViewStates
{
	public class DashboardViewState : ResourceViewState<Dashboard>, IDashboardViewState
	{
		public DashboardViewState(Dashboard resource, Slicer slicer, IDictionary<Guid, DashboardCellViewState> cellViewStates, ViewStateKey viewStateKey)
			: base(resource, viewStateKey)
		{
			// Both arguments are required: a null slicer or dictionary throws
			// ArgumentNullException.
			this.Slicer = slicer ?? throw new ArgumentNullException(nameof(slicer));
			this.CellViewStates = cellViewStates ?? throw new ArgumentNullException(nameof(cellViewStates));
		}

		public Slicer Slicer { get; }

		public IDictionary<Guid, DashboardCellViewState> CellViewStates { get; }

		public IEnumerable<ICubeConnectionInfo> Connections
		{
			get
			{
				return this.Resource.AccessibleConnections;
			}
		}

		Dashboard IDashboardViewState.Resource => this.Resource;
	}
}
