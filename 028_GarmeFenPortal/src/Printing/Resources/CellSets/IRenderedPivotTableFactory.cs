/*
 * Renders a pivot table from a cell set snapshot, a paging rectangle and a footnote offset, with a
 * container class string applied.
 */
using GarmeFen.Core;
using GarmeFen.Portal.Controls.UserControls.ResourceControls;
using GarmeFen.Resources.CellSets;
using Pelvazo.Olap.Query;

namespace GarmeFen.Portal.Printing.Resources.CellSets
{
	public interface IRenderedPivotTableFactory
    {
		RenderedPivotTable Create(ICellSetSnapshot pivotTableSnapshot, IPagingRectangle pageRect, int footnotesOffset, string containerClass);
    }
}
