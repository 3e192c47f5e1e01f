/*
 * Supplies the row settings for the linear paginator. The first page of rows reserves the space
 * taken above the table, but only when enough of the page is left for the table. AllRowsOnOnePage
 * counts as the one-page scale.
 */
using GarmeFen.Resources.CellSets;
using GarmeFen.Resources.Printing;

namespace GarmeFen.Portal.Printing.Resources.CellSets
{
	public class CellSetRowPaginator : CellSetLinearPaginator
	{
		/// <summary>
		/// The page size is kept again here because the base class field is private and
		/// SpaceForTitleAndChart needs it.
		/// </summary>
		private readonly Pixels _pageSize;
		private readonly Pixels _spaceUsedAboveTable;
		private readonly Pixels _minimumPossibleFirstPageHeight;

		public CellSetRowPaginator(ILinearPaginationInfo info, ILinearPivotTableDimensions dimensions, Pixels pageSize,
			PageScale pageScale, int pagesTall, Pixels spaceUsedAboveTable, Pixels minimumPossibleFirstPageHeight)
			: base(info, dimensions, pageSize, pageScale, pagesTall)
		{
			_spaceUsedAboveTable = spaceUsedAboveTable;
			_minimumPossibleFirstPageHeight = minimumPossibleFirstPageHeight;
			_pageSize = pageSize;
		}

		protected override Pixels FirstPageMargin => SpaceForTitleAndChart();

		/// <summary>
		/// Reserves the space above the table only if the rest of the page is at least the minimum
		/// first-page height. Example: page 1000 with 300 above and minimum 500 leaves 700, so 300
		/// is reserved; with 600 above only 400 remains, so 0 is reserved.
		/// </summary>
		private Pixels SpaceForTitleAndChart()
		{
			return !(_pageSize - _spaceUsedAboveTable >= _minimumPossibleFirstPageHeight)
				? 0.0f
				: _spaceUsedAboveTable;
		}

		protected override PageScale AllCellsOnOnePage => PageScale.AllRowsOnOnePage;
	}
}
