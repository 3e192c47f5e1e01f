/*
 * Narrows addressed cells to those that have content and fall within the current chart selections.
 * When nothing is selected, every cell with content passes.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;

namespace GarmeFen.Resources.CellSets;

public class CellSetCellFilterer
{
    private readonly ChartSelections _selections;

    public CellSetCellFilterer(ChartSelections selections)
    {
        _selections = selections;
    }

    public IEnumerable<IAddressedCell> Filter(IEnumerable<IAddressedCell> cells)
    {
        return cells.Where(c => c.HasContent)
           .Where(CellIsSelected);
    }

    private bool CellIsSelected(IAddressedCell cell)
    {
        // Null major or minor node collections count as empty. A selected node matches when its
        // tuple is a subset of the cell's tuple on the same side.
        return !_selections.AnySelected ||
            _selections.Cells.Any(selectedCell => CellIsInSelection(cell, selectedCell))
            || _selections.MajorNodes.NotNull().Any(selectedTuple => selectedTuple.IsSubsetOf(cell.MajorTuple))
            || _selections.MinorNodes.NotNull().Any(selectedTuple => selectedTuple.IsSubsetOf(cell.MinorTuple));
    }

    private static bool CellIsInSelection(IAddressedCell cell, ChartCellSelection selectedCell)
    {
        // Both the cell's major and minor tuples must lie in the same selected tuple. For example,
        // a cell at (A, X) matches a selected tuple holding both A and X.
        return cell.MajorTuple.IsSubsetOf(selectedCell.CellTuple)
           && cell.MinorTuple.IsSubsetOf(selectedCell.CellTuple);
    }
}
