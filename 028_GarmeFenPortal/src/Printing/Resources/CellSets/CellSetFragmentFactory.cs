/*
 * Assembles, in print order, the measured HTML fragments of a cell set. The title comes first,
 * then the chart when one is shown. Then come the pivot table's head page, each tail page with a
 * page break before it, and the footnotes. The chart is sized from the space the title leaves on
 * its last page, and the pivot table's first-page offset comes from the title and chart fragments.
 * The returned global style is the pivot table's dimension style, or the empty style sheet when no
 * pivot table is printed.
 */
namespace GarmeFen.Portal.Printing.Resources.CellSets {
	using GarmeFen.Portal.Printing.HtmlFragment;
	using GarmeFen.Portal.Printing.Resources.Charts;
	using GarmeFen.Portal.Printing.Resources.PivotTables;
	using GarmeFen.Portal.Printing.Resources.RichTexts;
	using GarmeFen.Resources.CellSets;
	using GarmeFen.Resources.Printing;
	using Pelvazo.Web.Core.StyleSheets;
	using System.Collections.Generic;

	public class CellSetFragmentFactory : ICellSetFragmentFactory {
		private readonly CellSetResource cellSetResource;
		private readonly IPivotTableDocumentFactory pivotTableDocumentFactory;
		private readonly IChartFragmentFactory chartFragmentFactory;
		private readonly IPivotTableFirstPageOffsetFinder pivotTableOffsetFinder;
		private readonly ITitleFragmentFactory titleFactory;
		private readonly IChartSizeCalculator chartSizeCalculator;

		public CellSetFragmentFactory(
				CellSetResource cellSetResource,
				IPivotTableDocumentFactory pivotTableDocumentFactory,
				IChartFragmentFactory chartFragmentFactory,
				IPivotTableFirstPageOffsetFinder pivotTableOffsetFinder,
				ITitleFragmentFactory titleFactory,
				IChartSizeCalculator chartSizeCalculator) {
			this.cellSetResource = cellSetResource;
			this.pivotTableDocumentFactory = pivotTableDocumentFactory;
			this.chartFragmentFactory = chartFragmentFactory;
			this.pivotTableOffsetFinder = pivotTableOffsetFinder;
			this.titleFactory = titleFactory;
			this.chartSizeCalculator = chartSizeCalculator;
		}

		public PrintableCellSet Create(Size<Pixels> pageSize) {
			var fragments = new List<IMeasuredHtmlFragment>();
			IStyleSheet pivotTableStyle = Pelvazo.Web.Core.StyleSheets.StyleSheet.Empty;
			var titleFragment = titleFactory.Create(pageSize.Width);
			fragments.Add(titleFragment);
			// When DisplayChart is false this stays the empty fragment, and that is what the
			// offset finder below receives in place of a chart.
			IMeasuredHtmlFragment chartFragment = EmptyMeasuredHtmlFragment.Instance;
			if(cellSetResource.DisplayChart) {
				// The modulo gives the height the title uses on its last page. A 1300 px title on
				// 1000 px pages uses 300 px there, and the chart is sized for the page minus those
				// 300 px.
				var remainingHeight = titleFragment.Height % pageSize.Height;
				var remainingSize = pageSize.MinusHeight(remainingHeight);
				var chartSize = chartSizeCalculator.GetSize(remainingSize);
				chartFragment = chartFragmentFactory.Print(chartSize);
				fragments.Add(chartFragment);
			}
			if(cellSetResource.DisplayPivotTable) {
				var pivotTableFirstPageOffset = pivotTableOffsetFinder.GetVerticalOffset(titleFragment, chartFragment, pageSize);
				var pivotTableDocument = pivotTableDocumentFactory.Print(pageSize, pivotTableFirstPageOffset);
				fragments.Add(pivotTableDocument.HeadPage);
				foreach(var page in pivotTableDocument.TailPages) {
					// A full page-height break comes before each tail page, so every tail page
					// starts on a new page.
					fragments.Add(new PageBreakFragment(pageSize.Height));
					fragments.Add(page);
				}
				fragments.Add(pivotTableDocument.Footnotes.Fragment);
				pivotTableStyle = pivotTableDocument.DimensionsStyle;
			}
			return new PrintableCellSet {
				Fragments = fragments,
				GlobalStyle = pivotTableStyle
			};
		}
	}
}
