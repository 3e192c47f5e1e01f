using GarmeFen.Resources.CellSets;

namespace GarmeFen.Presentation.CellSets.Snapshots
{
    /// <summary>
    /// Caches one snapshot per page, keyed by the page manager's current paging rectangle.
    /// </summary>
    public class PagingSnapshotCache : ISnapshotCache
    {
        private readonly ISnapshotRepository snapshotRepository;
        private readonly ICellSetPageManager pageManager;

        public PagingSnapshotCache(ISnapshotRepository snapshotRepository, ICellSetPageManager pageManager)
        {
            this.snapshotRepository = snapshotRepository;
            this.pageManager = pageManager;
        }

        public CellSetSnapshot GetSnapshot(ICellSetEvaluator evaluator)
        {
            return GetExistingSnapshot() ?? EvaluateAndStoreInRepository(evaluator);
        }

        public CellSetSnapshot GetExistingSnapshot()
        {
            return snapshotRepository.GetSnapshotForPage(pageManager.PagingRectangle);
        }

        public void UpdateSnapshot(ICellSetEvaluator evaluator)
        {
            EvaluateAndStoreInRepository(evaluator);
        }

        public void ClearSnapshot()
        {
            // note: the rectangle used when the null snapshot is passed could be the wrong one, but in terms of memory
            // management there should be no difference whichever one is used.  The "current" one is faster, though,
            // as we know we will be wanting it very soon, in the next full refresh.
            snapshotRepository.UpdateCurrentPageSnapshot(null, pageManager.PagingRectangle);
            // Resets the remembered full size too, so paging does not rely on the size of the
            // cleared results.
            pageManager.UseDefaultMostRecentFullSize();
        }

        private CellSetSnapshot EvaluateAndStoreInRepository(ICellSetEvaluator evaluator)
        {
            // Must run before PagingRectangle is read below: a past-the-end evaluation switches to
            // page zero, and the snapshot has to be stored under that page's rectangle.
            var newPageSnapshot = EvaluateForCurrentPage(evaluator);
            snapshotRepository.UpdateCurrentPageSnapshot(newPageSnapshot, pageManager.PagingRectangle);
            // A null evaluation carries no full size, so the remembered size falls back to the
            // default.
            if (newPageSnapshot != null)
            {
                pageManager.UpdateMostRecentFullSize(newPageSnapshot.FullPageableSize);
            }
            else
            {
                pageManager.UseDefaultMostRecentFullSize();
            }

            return newPageSnapshot;
        }

        private CellSetSnapshot EvaluateForCurrentPage(ICellSetEvaluator evaluator)
        {
            var evaluation = Evaluate(evaluator);

            // When paging has run past the end, for example after the results shrank, it restarts
            // at page zero. The second result is returned unchecked.
            if ((evaluation != null) && (evaluation.IsPastEndOfResults))
            {
                return ResetToPageZeroAndEvaluate(evaluator);
            }

            return evaluation;
        }

        private CellSetSnapshot ResetToPageZeroAndEvaluate(ICellSetEvaluator evaluator)
        {
            pageManager.ChangeToPage(0);
            return Evaluate(evaluator);
        }

        private CellSetSnapshot Evaluate(ICellSetEvaluator evaluator)
        {
            return evaluator.Evaluate(pageManager.PagingRectangle, snapshotRepository.KnownLevels);
        }
    }
}
