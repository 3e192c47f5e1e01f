/*
 * Evaluates a cell set into snapshots: fully, fully for print from an optional existing snapshot,
 * or only the first page for print.
 */
using GarmeFen.Resources.CellSets;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls
{
    public interface IResourceInliningCellSetEvaluator
    {
        CellSetSnapshot EvaluateFull();
        CellSetSnapshot EvaluateFullForPrint(CellSetSnapshot snapshot = null);
        CellSetSnapshot EvaluateFirstPageForPrint();
    }
}
