/*
 * Creates the scripted HTML for one paging rectangle of a pivot table with a footnote offset. It
 * can also create only the footnotes, for a given page width.
 */
using GarmeFen.Portal.Printing.HtmlFragment.Scripts;
using GarmeFen.Resources.Printing;
using Pelvazo.Olap.Query;

namespace GarmeFen.Portal.Printing.Resources.PivotTables
{
	public interface IPivotTableHtmlFragmentFactory
	{
		IScriptedHtmlFragment Create(IPagingRectangle pageRect, int footnotesOffset);
		FootnotesFragment CreateFootnotesOnly(Pixels pageWidth, IPagingRectangle pagingRectangle);
	}
}
