/*
 * Supplies the column settings for the shared linear paginator: column pages take no first-page
 * margin, and AllColumnsOnOnePage counts as a scale that fits everything onto one page.
 */
using GarmeFen.Resources.CellSets;
using GarmeFen.Resources.Printing;

namespace GarmeFen.Portal.Printing.Resources.CellSets
{
	public class CellSetColumnPaginator : CellSetLinearPaginator
	{
		public CellSetColumnPaginator(ILinearPaginationInfo info, ILinearPivotTableDimensions dimensions, Pixels pageSize, PageScale pageScale, int pagesWide) :
			base(info, dimensions, pageSize, pageScale, pagesWide)
		{
		}

		protected override Pixels FirstPageMargin => 0.0f;

		protected override PageScale AllCellsOnOnePage => PageScale.AllColumnsOnOnePage;
	}
}
