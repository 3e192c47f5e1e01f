/*
 * Extends query design view state for a cell set resource. It adds settable cell set and chart
 * view states, theme overrides and a view state key. It also holds state pocket keys for filters
 * and slicers, and can refresh placeholder helpers.
 */
using GarmeFen.Core;
using GarmeFen.Portal.Controls;
using GarmeFen.Portal.QueryDesign;
using GarmeFen.Presentation.CellSets;
using GarmeFen.Presentation.Charts;
using GarmeFen.Resources.CellSets;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal.ViewStates
{
	public interface ICellSetResourceViewState : IQueryDesignViewState
	{
		ICellSetViewState CellSetViewState { get; set; }
		IChartViewState ChartViewState { get; set; }
		ViewStateKey ViewStateKey { get; }
		CellSetResource Resource { get; }
		ThemeStack ThemeOverrides { get; }
		string FiltersStatePocketKey { get; }
		string SlicersStatePocketKey { get; }
		void RefreshPlaceholderHelpers();
	}
}
