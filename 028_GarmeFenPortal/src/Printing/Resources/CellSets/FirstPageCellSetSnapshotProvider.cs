/*
 * Gives printing the cell set evaluated for the first page only. The first result is kept and
 * reused on later calls.
 */
using GarmeFen.Resources.CellSets;
using GarmeFen.Portal.Controls.UserControls.ResourceControls;

namespace GarmeFen.Portal.Printing.Resources.CellSets
{
    public class FirstPageCellSetSnapshotProvider : ICellSetPrintSnapshotProvider
    {
        private IResourceInliningCellSetEvaluator _evaluator;
        private CellSetSnapshot? _snapshot;

        public FirstPageCellSetSnapshotProvider(IResourceInliningCellSetEvaluator evaluator)
        {
            _evaluator = evaluator;
        }

        public CellSetSnapshot Get()
        {
            // The result is stored on the first call, so the evaluator runs only while _snapshot
            // is still null.
            return _snapshot ?? (_snapshot = _evaluator.EvaluateFirstPageForPrint());
        }
    }
}
