/*
 * Splits a pivot table's cells along one axis into pages and writes the results into the shared
 * pagination info. Paginate clears the pages and, for a fit-to-page scale, replaces the page
 * breaks with evenly spread ones. It then drops breaks past the cell count and builds pages in
 * PaginateCells. Pages are built either from the existing breaks or by filling pages up to the
 * page size. Subclasses supply the first-page margin and which scale means all cells on one page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

using GarmeFen.Resources.CellSets;
using GarmeFen.Resources.Printing;
using Pelvazo.Collections;

namespace GarmeFen.Portal.Printing.Resources.CellSets
{
	// Split pagination algorithm into two parts because this is the most natural (to me) way to implement Fit To Page scaling.
	public abstract class CellSetLinearPaginator
	{
		private readonly ILinearPaginationInfo _info;
		private readonly ILinearPivotTableDimensions _dimensions;
		private readonly Pixels _pageSize;
		private readonly PageScale _pageScale;
		/// <summary>
		/// Used only when the scale is PageScale.Custom; it is then the number of pages to spread
		/// the cells across.
		/// </summary>
		private readonly int _pagesWideOrTall;

		protected abstract Pixels FirstPageMargin { get; }
		protected abstract PageScale AllCellsOnOnePage { get; }

		protected CellSetLinearPaginator(ILinearPaginationInfo info, ILinearPivotTableDimensions dimensions, Pixels pageSize, PageScale pageScale, int pagesWideOrTall)
		{
			_info = info;
			_dimensions = dimensions;
			_pageSize = pageSize;
			_pageScale = pageScale;
			_pagesWideOrTall = pagesWideOrTall;
		}

		public void Paginate(CancellationToken cancellationToken)
		{
			_info.Pages.Clear();

			// Evenly spread breaks replace the stored ones only when PageBreaksModified is false
			// or no breaks are stored, so stored breaks are kept otherwise.
			if (CanFitToPage)
			{
				var pageBreaks = FitToPages(_dimensions.NumberOfCells, NumberOfPagesToFit, cancellationToken);
				_info.PageBreaks.ReplaceWith(pageBreaks);
			}

			// This runs on every path, so breaks that point past the current cell count are
			// dropped before any page is built.
			_info.RemoveOutOfBoundsPageBreaks(_dimensions.NumberOfCells);

			PaginateCells(cancellationToken);
		}

		private bool CanFitToPage => IsFitToPageScale
			&& (!_info.PageBreaksModified || !_info.PageBreaks.Any());

		private bool IsFitToPageScale
			=> _pageScale == PageScale.AllOnOnePage
			|| _pageScale == AllCellsOnOnePage
			|| _pageScale == PageScale.Custom && _pagesWideOrTall > 0;

		/// <summary>
		/// Gives 1 for both all-on-one-page scales, the configured count for Custom, and 0
		/// otherwise; FitToPages returns no breaks for 0.
		/// </summary>
		private int NumberOfPagesToFit
		{
			get
			{
				if (_pageScale == PageScale.AllOnOnePage || _pageScale == AllCellsOnOnePage)
					return 1;
				else if (_pageScale == PageScale.Custom)
					return _pagesWideOrTall;
				else
					return 0;
			}
		}

		internal void PaginateCells(CancellationToken cancellationToken)
		{
			// With PageBreaksModified false and a scale that is not fit-to-page, any stored breaks
			// are thrown away and rebuilt from cell sizes.
			if (!_info.PageBreaksModified && !IsFitToPageScale)
			{
				_info.PageBreaks.Clear();
				PaginateCellsToFitPage(0, cancellationToken);
			}
			else if (_info.PageBreaks.Any())
				PaginateCellsByPageBreaks(cancellationToken);
			else
				PaginateCellsToFitPage(0, cancellationToken);
		}

		internal void PaginateCellsToFitPage(int startIndex, CancellationToken cancellationToken)
		{
			// With no cell sizes, one page is added from CellRange(0, 1) whose size is just the
			// headers, and no page break is recorded.
			if (!_dimensions.CellSizes.Any())
			{
				_info.Pages.Add(new PageFragment(new CellRange(0, 1), _dimensions.TotalHeadersSize));
				return;
			}

			int cellsPaginated = startIndex;
			bool isFirstPage = true;
			while (cellsPaginated < _dimensions.CellSizes.Count)
			{
				cancellationToken.ThrowIfCancellationRequested();

				int firstCellAfterLast = cellsPaginated;
				int cellsOnPage = 0;

				Pixels pageHeight = 2.0f * _dimensions.TableBorderSize + _dimensions.TotalHeadersSize;
				// Only the first page built by this call reserves FirstPageMargin; later pages get
				// the full page size.
				Pixels pageMargin = isFirstPage ? FirstPageMargin : 0.0f;
				while (cellsPaginated < _dimensions.CellSizes.Count)
				{
					cancellationToken.ThrowIfCancellationRequested();

					var newPageHeight = pageHeight + _dimensions.CellSizes[cellsPaginated];
					// The cellsOnPage check puts at least one cell on each page, so a cell taller
					// than the page still gets a page and the loop moves on. Example: page 100,
					// border 1, headers 20 gives a start of 22; cells of 30 bring it to 52 and 82,
					// and a third would make 112, so the page closes with two cells.
					if (cellsOnPage > 0 && pageMargin + newPageHeight > _pageSize.Value)
						break;

					pageHeight = newPageHeight;

					cellsPaginated++;
					cellsOnPage++;
				}

				// The recorded break is the index just after the page's last cell, the same form
				// FitToPages produces.
				_info.PageBreaks.Add(cellsPaginated);
				_info.AddPage(firstCellAfterLast, cellsOnPage, pageHeight.Value);

				isFirstPage = false;
			}
		}

		/// <summary>
		/// Each break except the last closes a page that runs from the current position up to that
		/// break. PaginateCells calls this only when PageBreaks has entries.
		/// </summary>
		internal void PaginateCellsByPageBreaks(CancellationToken cancellationToken)
		{
			int cellsPaginated = 0;
			foreach (var breakIndex in _info.PageBreaks.SkipLast(1))
			{
				cancellationToken.ThrowIfCancellationRequested();
				cellsPaginated = PaginateByPageBreak(breakIndex, cellsPaginated, cancellationToken);
			}

			var lastPageBreakIndex = _info.PageBreaks.Last();
			// When CoversAllCells is set and the last break falls short of the cell count, that
			// break is dropped and the remaining cells are paginated by size instead.
			if (HasExtraCells(lastPageBreakIndex))
				PaginateExtraCells(cellsPaginated, cancellationToken);
			else
				PaginateByPageBreak(lastPageBreakIndex, cellsPaginated, cancellationToken);
		}

		private bool HasExtraCells(int lastPageBreakIndex)
			=> _info.CoversAllCells && lastPageBreakIndex < _dimensions.CellSizes.Count;

		/// <summary>
		/// Heights are summed without comparing them to the page size, so a page set by breaks can
		/// be taller than the page. The loop also stops at the cell count when a break lies beyond
		/// it.
		/// </summary>
		private int PaginateByPageBreak(int breakIndex, int cellsPaginated, CancellationToken cancellationToken)
		{
			int firstCellOnPage = cellsPaginated;
			int cellsOnPage = 0;
			Pixels height = 2.0f * _dimensions.TableBorderSize + _dimensions.TotalHeadersSize;

			while (cellsPaginated < _dimensions.CellSizes.Count && cellsPaginated < breakIndex)
			{
				cancellationToken.ThrowIfCancellationRequested();

				height += _dimensions.CellSizes[cellsPaginated];
				cellsPaginated++;
				cellsOnPage++;
			}

			_info.AddPage(firstCellOnPage, cellsOnPage, height.Value);

			return cellsPaginated;
		}

		private void PaginateExtraCells(int cellsPaginated, CancellationToken cancellationToken)
		{
			_info.PageBreaks.RemoveLast(1);
			PaginateCellsToFitPage(cellsPaginated, cancellationToken);
		}

		internal static List<int> FitToPages(int numCells, int numPages)
			=> FitToPages(numCells, numPages, CancellationToken.None);

		/// <summary>
		/// Spreads cells as evenly as possible, giving the remainder one at a time to the first
		/// pages. Example: 10 cells on 3 pages gives 3 per page plus 1 extra, so counts 4, 3, 3 and
		/// breaks 4, 7, 10.
		/// </summary>
		private static List<int> FitToPages(int numCells, int numPages, CancellationToken cancellationToken)
		{
			List<int> pageBreaks = new List<int>();

			if (numPages <= 0 || numCells <= 0)
				return pageBreaks;

			// Capping the page count at the cell count keeps each page to at least one cell.
			// Example: 2 cells on 5 pages become 2 pages with breaks 1, 2.
			numPages = Math.Min(numPages, numCells);

			int cellsPerPage = (int)Math.Max(1, Math.Floor(numCells / (double)numPages));
			int extraCells = numCells % numPages;

			List<int> cellCountsPerPage = Enumerable.Repeat(cellsPerPage, numPages).ToList();
			for (int i = 0; extraCells > 0; extraCells--)
			{
				cancellationToken.ThrowIfCancellationRequested();

				cellCountsPerPage[i] += 1;
				i = (i + 1) % cellCountsPerPage.Count;
			}

			int cumulativeCellsPerPage = 0;
			foreach (var cellsOnPage in cellCountsPerPage)
			{
				cancellationToken.ThrowIfCancellationRequested();

				pageBreaks.Add(cumulativeCellsPerPage + cellsOnPage);
				cumulativeCellsPerPage += cellsOnPage;
			}

			return pageBreaks;
		}
	}
}
