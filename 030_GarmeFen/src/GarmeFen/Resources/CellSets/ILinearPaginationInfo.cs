/*
 * Page layout along one direction of a pivot table, counted in cells. It holds the page break
 * indices, the page fragments, a PageScale, and whether all cells are covered. AddPage appends a
 * page from a start cell, a cell count and a size. RemovePagesAfterCell trims by a last cell
 * index, and RemoveOutOfBoundsPageBreaks trims by the total cell count. RecalculateCoversAllCells
 * also needs that total, while CoversAllCells can be set directly as well.
 */
using System.Collections.Generic;

namespace GarmeFen.Resources.CellSets
{
    public interface ILinearPaginationInfo
    {
        List<int> PageBreaks { get; }

        List<PageFragment> Pages { get; }

        PageScale AllCellsOnOnePage { get; }

        bool CoversAllCells { get; set; }

        int NumberOfCellsInsidePageBreaks { get; }

        bool PageBreaksModified { get; set; }

        CellRange PrintableCells { get; }

        void RecalculateCoversAllCells(int totalNumberOfCells);

        int RemoveLastPage();

        void RemovePagesAfterCell(int lastCellIndex);

        void AddPage(int cellStartIndex, int cellCount, float size);

        void RemoveOutOfBoundsPageBreaks(int totalNumberOfCells);
    }
}
