/*
 * Base class for one-dimensional pagination. Subclasses supply page breaks and page fragments, and
 * these helpers trim, append and prune pages in the shared Pages list.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;

namespace GarmeFen.Resources.CellSets;

public abstract class LinearPaginationInfo : ILinearPaginationInfo
{
	public abstract List<int> PageBreaks { get; }
	/// <summary>
	/// The last page break gives the number of cells inside the breaks. With no breaks this is 0,
	/// and the printable range becomes the maximum.
	/// </summary>
	public int NumberOfCellsInsidePageBreaks => PageBreaks.LastOrDefault();
	public CellRange PrintableCells =>
		CoversAllCells || NumberOfCellsInsidePageBreaks <= 0
		? CellRange.Maximum
		: new(0, NumberOfCellsInsidePageBreaks);
	public abstract List<PageFragment> Pages { get; }
	public abstract PageScale AllCellsOnOnePage { get; }
	public abstract bool CoversAllCells { get; set; }
	public abstract void RecalculateCoversAllCells(int totalNumberOfCells);

	public int RemoveLastPage()
	{
		Pages.RemoveAt(Pages.Count - 1);
		if (Pages.Any())
		{
			PageFragment lastPage = Pages[Pages.Count - 1];
			// Returns the cell index just after the new last page, so start 10 with 5 cells gives
			// 15; it returns 0 when no pages remain.
			return lastPage.Cells.StartIndex + lastPage.Cells.Count;
		}
		return 0;
	}

	public void RemovePagesAfterCell(int lastCellIndex)
	{
		// Walks back from the last page. Pages lying wholly after the index are removed, the page
		// holding the index is truncated, and reaching an earlier page stops the walk.
		for (int i = Pages.Count - 1; i >= 0; --i)
		{
			PageFragment page = Pages[i];
			if (lastCellIndex > page.Cells.EndIndex) return;
			else if (page.HasCellIndex(lastCellIndex))
			{
				page.Cells.RemoveCellsAfterIndex(lastCellIndex);
				return;
			}
			else Pages.Remove(page);
		}
	}

	public void AddPage(int cellStartIndex, int cellCount, float size)
	{
		Pages.Add(new(new(cellStartIndex, cellCount), size));
	}

	public void RemoveOutOfBoundsPageBreaks(int totalNumberOfCells)
	{
		var validPageBreaks = PageBreaks.Where(pageBreakIndex => pageBreakIndex <= totalNumberOfCells).ToList();
		PageBreaks.ReplaceWith(validPageBreaks);
	}

	public abstract bool PageBreaksModified { get; set; }
}
