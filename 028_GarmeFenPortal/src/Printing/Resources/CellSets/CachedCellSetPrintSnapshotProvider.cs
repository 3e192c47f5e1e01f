/*
 * Gives printing the full evaluation of a cell set. It calls the evaluator with a null argument
 * and keeps that result for later calls.
 */
using GarmeFen.Resources.CellSets;
using GarmeFen.Portal.Controls.UserControls.ResourceControls;

namespace GarmeFen.Portal.Printing.Resources.CellSets
{
    public class CachedCellSetPrintSnapshotProvider : ICellSetPrintSnapshotProvider
    {
        private IResourceInliningCellSetEvaluator _evaluator;
        private CellSetSnapshot? _snapshot;

        public CachedCellSetPrintSnapshotProvider(IResourceInliningCellSetEvaluator evaluator)
        {
            _evaluator = evaluator;
        }

        public CellSetSnapshot Get()
        {
            // The result is kept in _snapshot, so later calls skip the evaluator. If the evaluator
            // returns null, the next call evaluates again.
            return _snapshot ?? (_snapshot = _evaluator.EvaluateFullForPrint(null));
        }
    }
}
