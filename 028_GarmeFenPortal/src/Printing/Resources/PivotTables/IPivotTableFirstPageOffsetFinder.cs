/*
 * Works out a pivot table's vertical pixel offset on the first page from the measured title
 * fragment, the measured chart fragment and the page size.
 */
using GarmeFen.Core;
using GarmeFen.Portal.Printing.HtmlFragment;
using GarmeFen.Resources.Printing;

namespace GarmeFen.Portal.Printing.Resources.PivotTables
{
	public interface IPivotTableFirstPageOffsetFinder
	{
		Pixels GetVerticalOffset(IMeasuredHtmlFragment title, IMeasuredHtmlFragment chart, Size<Pixels> pageSize);
	}
}
