/*
 * Builds one combined scripted fragment that shows a cell set at screen size rather than split
 * into pages. It contains the title, then a chart sized to the page minus the title when
 * DisplayChart is set, then the pivot table wrapped in a "pivot-table-container" element when
 * DisplayPivotTable is set. Unlike the print factory, it adds no page breaks or footnotes, and the
 * pivot table is rendered from one rectangle taken from the appearance settings.
 */
namespace GarmeFen.Portal.Printing.Resources.CellSets {
	using Pelvazo.Olap.Query;
	using GarmeFen.Portal.Printing.HtmlFragment;
	using GarmeFen.Portal.Printing.HtmlFragment.Scripts;
	using GarmeFen.Portal.Printing.Resources.Charts;
	using GarmeFen.Portal.Printing.Resources.PivotTables;
	using GarmeFen.Portal.Printing.Resources.RichTexts;
	using GarmeFen.Resources.CellSets;
	using GarmeFen.Resources.Printing;
	using System.Collections.Generic;
	using System.Linq;

	public class ScreenSizedCellSetFragmentFactory : IScreenSizedCellSetFragmentFactory {
		private readonly CellSetResource cellSetResource;
		private readonly ITitleFragmentFactory titleFactory;
		private readonly IChartFragmentFactory chartFragmentFactory;
		private readonly IPivotTableHtmlFragmentFactory pivotTableFragmentFactory;
		private readonly IWrappedHtmlFragmentFactory wrappedFragmentFactory;
		private readonly IChartSizeCalculator chartSizeCalculator;

		public ScreenSizedCellSetFragmentFactory(
				CellSetResource cellSetResource,
				ITitleFragmentFactory titleFactory,
				IChartFragmentFactory chartFragmentFactory,
				IPivotTableHtmlFragmentFactory pivotTableFragmentFactory,
				IWrappedHtmlFragmentFactory wrappedFragmentFactory,
				IChartSizeCalculator chartSizeCalculator) {
			this.cellSetResource = cellSetResource;
			this.titleFactory = titleFactory;
			this.chartFragmentFactory = chartFragmentFactory;
			this.pivotTableFragmentFactory = pivotTableFragmentFactory;
			this.wrappedFragmentFactory = wrappedFragmentFactory;
			this.chartSizeCalculator = chartSizeCalculator;
		}

		public IScriptedHtmlFragment Create(Size<Pixels> pageSize) {
			// ToList runs the lazy iterator a single time, so each child factory is called once
			// per Create.
			return new CombinedScriptedHtmlFragment(CreateFragments(pageSize).ToList());
		}

		private IEnumerable<IScriptedHtmlFragment> CreateFragments(Size<Pixels> pageSize) {
			var titleFragment = titleFactory.Create(pageSize.Width);
			yield return titleFragment;
			if(cellSetResource.DisplayChart) {
				// The whole title height is subtracted here with no modulo, so a 300 px title
				// leaves the chart the page height minus 300 px.
				var remainingSize = pageSize.MinusHeight(titleFragment.Height);
				var chartSize = chartSizeCalculator.GetSize(remainingSize);
				yield return chartFragmentFactory.Print(chartSize);
			}
			if(cellSetResource.DisplayPivotTable) {
				// The rectangle starts at the origin and is sized by the appearance's horizontal
				// and vertical page sizes rather than by the pixel page size passed in.
				var pageRect = new PagingRectangle(0, 0, cellSetResource.PivotTableAppearance.HorizontalPageSize, cellSetResource.PivotTableAppearance.VerticalPageSize);
				var table = pivotTableFragmentFactory.Create(pageRect, 0);
				yield return wrappedFragmentFactory.Create(table, "pivot-table-container");
			}
		}
	}
}
