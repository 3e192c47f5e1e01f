/*
 * Creates scaled pivot table fragments. One is made for measuring dimensions, one is a measured
 * fragment for a single page, and one holds only the footnotes for a page width.
 */
using GarmeFen.Core;
using GarmeFen.Portal.Printing.HtmlFragment;
using GarmeFen.Portal.Printing.HtmlFragment.Scripts;
using GarmeFen.Resources.CellSets;
using GarmeFen.Resources.Printing;
using Pelvazo.Olap.Query;

namespace GarmeFen.Portal.Printing.Resources.PivotTables
{
	public interface IScaledPivotTableFragmentFactory
    {
		IScriptedHtmlFragment CreateForDimensionMeasurement(IPagingRectangle pageRect, int footnotesOffset, float scaleFactor);
		/// <summary>
		/// Takes the same inputs as the measurement variant, plus the page to render.
		/// </summary>
		IMeasuredHtmlFragment CreateFragmentForSinglePage(IPagingRectangle pageRect, int footnotesOffset, float scaleFactor, PivotTablePage pivotTablePage);
		FootnotesFragment CreateFootnotesOnly(Pixels pageWidth, IPagingRectangle pageRect);
    }
}
