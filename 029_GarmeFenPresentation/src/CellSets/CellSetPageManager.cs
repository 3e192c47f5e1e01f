/*
 * Pages through a cell set result laid out as a grid of fixed-size pages. The page size comes from
 * the appearance settings, and the full size is whatever the caller last reported. Pages are
 * numbered row by row, so index = row * HorizontalPages + column.
 */
using System;
using GarmeFen.Resources.CellSets;
using Pelvazo.Analyzers;
using Pelvazo.Helpers;
using Pelvazo.Olap.Query;
using Pelvazo.Query;
using Pelvazo.Utilities;

namespace GarmeFen.Presentation.CellSets;

public class CellSetPageManager(
	[AllowGetPrivateAttribute] IPivotTableAppearanceSettings appearance
	) : ICellSetPageManager
{
	public static readonly Size DefaultMostRecentFullSize = new(0, 0);

	readonly IPivotTableAppearanceSettings _appearance = appearance;
	/// <summary>
	/// A zero width or height means there is no result. In that case HasResult is false and both
	/// page counts fall back to 1.
	/// </summary>
	Size _mostRecentFullSize = DefaultMostRecentFullSize;

	public int CurrentPage { get; private set; }

	/// <summary>
	/// Example: with 3 horizontal pages and a page size of 100x50, page 4 is column 1, row 1,
	/// giving the rectangle (100, 50, 100, 50).
	/// </summary>
	public IPagingRectangle PagingRectangle => new PagingRectangle(
			(CurrentPage % HorizontalPages) * _appearance.HorizontalPageSize,
			(CurrentPage / HorizontalPages) * _appearance.VerticalPageSize,
			_appearance.HorizontalPageSize,
			_appearance.VerticalPageSize);

	public bool HasResult => _mostRecentFullSize.Height != 0 && _mostRecentFullSize.Width != 0;
	public void UpdateMostRecentFullSize(Size value) => _mostRecentFullSize = value;
	public void UseDefaultMostRecentFullSize() => _mostRecentFullSize = DefaultMostRecentFullSize;

	/// <summary>
	/// Example: a width of 250 with a page width of 100 gives ceil(2.5) = 3 pages. A width of 0
	/// gives 0, which Math.Max raises to 1.
	/// </summary>
	public int HorizontalPages => Math.Max(1, (int)Math.Ceiling((double)_mostRecentFullSize.Width / _appearance.HorizontalPageSize));
	public int VerticalPages => Math.Max(1, (int)Math.Ceiling((double)_mostRecentFullSize.Height / _appearance.VerticalPageSize));

	public void GoToPreviousRow() => AdjustPage(-HorizontalPages);
	public void GoToNextRow() => AdjustPage(HorizontalPages);

	/// <summary>
	/// Wraps by one full page count. Example: with a 3x2 grid, moving up a row from page 1 gives
	/// -2, which wraps to 4.
	/// </summary>
	public void AdjustPage(int offset)
	{
		var previousPage = CurrentPage + offset;
		if (previousPage < 0)
			previousPage += HorizontalPages * VerticalPages;
		else if (previousPage >= HorizontalPages * VerticalPages)
			previousPage -= HorizontalPages * VerticalPages;

		ChangeToPage(previousPage);
	}

	public void GoToPage(int newPage)
	{
		var maxPage = HorizontalPages * VerticalPages;
		// Clamps rather than wraps. With 6 pages, 9 becomes 5 and -2 becomes 0.
		newPage = Math.Max(0, Math.Min(newPage, maxPage - 1));

		ChangeToPage(newPage);
	}

	public void ChangeToPage(int newPage) => CurrentPage = newPage;
}
