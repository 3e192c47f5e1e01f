/*
 * Creates a printable pivot table for one paging rectangle and footnote offset.
 */
using GarmeFen.Core;
using Pelvazo.Olap.Query;

namespace GarmeFen.Portal.Printing.Resources.PivotTables
{
	public interface IPrintablePivotTableFactory
    {
		IPrintablePivotTable Create(IPagingRectangle pagingRectangle, int footnotesOffset);
    }
}
