/*
 * Converts a resource chart axis group into its formatted form. Each axis goes through the
 * injected axis factory, and the axis index and the grid and interlace flags are copied across.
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
	public class FormattedChartAxisGroupFactory: IFormattedChartAxisGroupFactory
	{	
		private IFormattedChartAxisFactory axisFactory;
				
		public FormattedChartAxisGroupFactory(IFormattedChartAxisFactory axisFactory)
		{
			this.axisFactory = axisFactory;
		}

		public FormattedChartAxisGroup Create(GarmeFen.Resources.Charts.ChartAxisGroup axisGroup)
		{
			// Deferred: the axis factory is not called here but whenever the sequence is
			// enumerated, and again on each enumeration.
			var axes = axisGroup.AxisCollection.Select(a=>this.axisFactory.Create(a));

			var formattedGroup = new FormattedChartAxisGroup(axes, axisGroup.AxisIndex)
			{
				DisplayMajorGrid = axisGroup.DisplayMajorGrid,
				DisplayMinorGrid = axisGroup.DisplayMinorGrid,
				IsInterlaced = axisGroup.IsInterlaced
			};							
			return formattedGroup;
		}
	}
}
