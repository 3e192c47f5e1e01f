/*
 * Keeps one full cell-set snapshot in a repository. A read returns the stored snapshot and only
 * evaluates when none is stored. An update always evaluates again and overwrites the stored one,
 * and clearing stores null so the next read evaluates again.
 */
using GarmeFen.Resources.CellSets;

namespace GarmeFen.Presentation.CellSets.Snapshots
{
    public class FullSnapshotCache : ISnapshotCache
    {
        private readonly ISnapshotRepository snapshotRepository;

        public FullSnapshotCache(ISnapshotRepository snapshotRepository)
        {
            this.snapshotRepository = snapshotRepository;
        }

        public CellSetSnapshot GetSnapshot(ICellSetEvaluator evaluator)
        {
            // A stored null counts as missing, so a null result from the evaluator leads to a new
            // evaluation on the next call.
            return GetExistingSnapshot() ?? EvaluateAndStoreInRepository(evaluator);
        }

        public CellSetSnapshot GetExistingSnapshot()
        {
            return snapshotRepository.FullSnapshot;
        }

        public void UpdateSnapshot(ICellSetEvaluator evaluator)
        {
            EvaluateAndStoreInRepository(evaluator);
        }

        public void ClearSnapshot()
        {
            snapshotRepository.UpdateFullSnapshot(null);
        }

        private CellSetSnapshot EvaluateAndStoreInRepository(ICellSetEvaluator evaluator)
        {
            CellSetSnapshot newSnapshot = evaluator.Evaluate();
            snapshotRepository.UpdateFullSnapshot(newSnapshot);
            return newSnapshot;
        }
    }
}
