/*
 * Paginates a whole pivot table for a print design on a copy made by JsonClone of the design's
 * pagination info. A column paginator uses the page width and PagesWide, and a row paginator uses
 * the page height, PagesTall, the space above the table and the minimum first-page height. Both
 * wrap the same info object, run columns first then rows, and the filled-in info is returned.
 */
using System.Threading;

using GarmeFen.Resources.CellSets;
using GarmeFen.Resources.Printing;
using Pelvazo.JsonSerialization;

namespace GarmeFen.Portal.Printing.Resources.CellSets
{
	public class FullDesignCellSetPaginator : IPaginator
	{
		private readonly CellSetPrintDesign _printDesign;
		private readonly Size<Pixels> _pageDimensions;
		private readonly Pixels _spaceUsedAbovePivotTable;

		public FullDesignCellSetPaginator(CellSetPrintDesign printDesign, Size<Pixels> pageDimensions, Pixels spaceUsedAbovePivotTable)
		{
			_printDesign = printDesign;
			_pageDimensions = pageDimensions;
			_spaceUsedAbovePivotTable = spaceUsedAbovePivotTable;
		}

		public PaginationInfo Paginate(PivotTableDimensions dimensions, CancellationToken cancellationToken)
		{
			// The pagination runs on the result of JsonClone rather than on
			// _printDesign.PaginationInfo itself, and that result is what gets returned.
			var modifiedPaginationInfo = _printDesign.PaginationInfo.JsonClone();
			var columnPaginator = new CellSetColumnPaginator(new ColumnPaginationInfo(modifiedPaginationInfo), new ColumnPivotTableDimensions(dimensions), _pageDimensions.Width, PageScale, PagesWide);
			var rowPaginator = new CellSetRowPaginator(new RowPaginationInfo(modifiedPaginationInfo), new RowPivotTableDimensions(dimensions), _pageDimensions.Height, PageScale, PagesTall,
				_spaceUsedAbovePivotTable, dimensions.MinimumPossibleFirstPageHeight);

			// Both paginators write into modifiedPaginationInfo through their wrappers, columns
			// before rows.
			columnPaginator.Paginate(cancellationToken);
			rowPaginator.Paginate(cancellationToken);

			return modifiedPaginationInfo;
		}

		private int PagesTall => _printDesign.PagesTall;

		private int PagesWide => _printDesign.PagesWide;

		private PageScale PageScale => _printDesign.PageScale;
	}
}
