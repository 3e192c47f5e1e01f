/*
 * Tracks cancelable queries: TrackOrCancel either registers or cancels one, Release drops it, and
 * earlier batches or all queries can be cancelled.
 */
namespace GarmeFen.Resources.Olap.QueryTracking
{
    public interface IQueryTracker
    {
        void Release(ICancelableQuery command);
        bool TrackOrCancel(ICancelableQuery command);
        void CancelPreviousBatches(int batchId);
        void CancelQueries();
        bool AnyQueriesActive { get; }
        bool IsBatchIdTrackable(int batchId);
    }
}
