/*
 * Builds a formatted chart snapshot from the shared chart view state. A color provider and a
 * filtered cell-set snapshot are both derived from the view state's current snapshot, and the
 * resource instance's shapes are turned into chart shapes. These go to the formatted snapshot
 * factory together with the chart appearance.
 */
using Microsoft.AnalysisServices.AdomdClient;
using System.Linq;
using Autofac;
using GarmeFen.Presentation.CellSets;
using GarmeFen.Resources.CellSets;
using GarmeFen.Presentation.Charts;
using GarmeFen.Resources.Charts;

namespace GarmeFen.Presentation.Charts
{
	public class ChartSnapshotFormatter: IChartSnapshotFormatter
	{	
		private IFormattedChartSnapshotFactory chartSnapshotFactory;
		private IChartColorProviderFactory colorProviderFactory;
		private GarmeFen.Resources.CellSets.IFilteredCellSetSnapshotFactory filteredSnapshotFactory;
		private IChartShapeFactory chartShapeFactory;
		/// <summary>
		/// Read on every call rather than captured once, so each snapshot reflects the view state
		/// as it is when GetChartSnapshot runs.
		/// </summary>
		private IChartViewState viewState;
				
		public ChartSnapshotFormatter(IFormattedChartSnapshotFactory chartSnapshotFactory,
			IChartColorProviderFactory colorProviderFactory, GarmeFen.Resources.CellSets.IFilteredCellSetSnapshotFactory filteredSnapshotFactory,
			IChartShapeFactory chartShapeFactory,
			IChartViewState viewState)
		{
			this.chartSnapshotFactory = chartSnapshotFactory;
			this.colorProviderFactory = colorProviderFactory;
			this.filteredSnapshotFactory = filteredSnapshotFactory;
			this.chartShapeFactory = chartShapeFactory;
			this.viewState = viewState;
		}

		public IFormattedChartSnapshot GetChartSnapshot()
		{
			var colorProvider = this.colorProviderFactory.CreateCellSetColorProvider(this.viewState, this.viewState.Snapshot);
			var filteredSnapshot = this.filteredSnapshotFactory.Create(this.viewState.Snapshot);
			// ToList runs the shape conversion now, so the snapshot factory gets a fixed list
			// instead of a deferred query.
			var chartShapes = this.chartShapeFactory.ChartShapes(viewState.ResourceInstance.Shapes).ToList();			
			return this.chartSnapshotFactory.Create(filteredSnapshot, this.viewState.ChartAppearance, colorProvider, chartShapes);
		}
	}
}
