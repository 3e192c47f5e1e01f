/*
 * Produces a printable pivot table HTML document from a page size and a first-page vertical
 * offset.
 */
using GarmeFen.Core;
using GarmeFen.Resources.Printing;

namespace GarmeFen.Portal.Printing.Resources.PivotTables
{
	public interface IPivotTableDocumentFactory
    {
		PrintablePivotTableHtmlDocument Print(Size<Pixels> pageSize, Pixels firstPageVerticalOffset);
    }
}
