/*
 * Tracks in-flight cancelable queries by batch id so that a newer batch cancels the queries of the
 * current one. _latestBatchId holds the highest batch seen, and _canceledBatchId sits one below
 * it. Any batch at or below _canceledBatchId is refused, so ids must grow with each new batch.
 * Queries stay in the pool until Release, and listeners hear of every start and end.
 */
using GarmeFen.Resources.Olap.Connection.Adomd;

namespace GarmeFen.Resources.Olap.QueryTracking;

// This class represents a sequential set of requests that can be terminated as
// soon as a new batch id appears on a new request.
public class QueryTracker : IQueryTracker
{
    public static readonly int DefaultBatchId      = 0;
    public static readonly int UntrackableBatchId  = -100;

    private readonly List<ICancelableQuery> _commandPool;

    private int _latestBatchId;
    private int _canceledBatchId;
    private          IEnumerable<ITrackedQueryListener> _queryListeners;

    public QueryTracker(IEnumerable<ITrackedQueryListener> queryListeners)
    {
        _queryListeners = queryListeners;
        _commandPool   = new List<ICancelableQuery>();
        _latestBatchId = DefaultBatchId;
        _canceledBatchId = DefaultBatchId - 1;
    }

    // Returns true if track
    public bool TrackOrCancel(ICancelableQuery command)
    {
        lock (_commandPool)
        {
            // Example: with latest 5 and canceled 4, batch 4 is refused and batch 5 is tracked.
            // Batch 7 cancels the active queries, moves latest to 7 and canceled to 6, and is then
            // tracked. Batch -100 is always refused, since _canceledBatchId never drops below -1.
            if (IsCancelledBatch(command.BatchId))
            {
                return false;
            }
            else
            {
                if (IsNewBatch(command.BatchId))
                {
                    StartNewBatch(command.BatchId);
                }
                
                Track(command);

                return true;
            }
        }
    }


    // Used to cancel hanging commands which will not remove himselves from the queue
	public void CancelPreviousBatches(int batchId)
    {
        lock (_commandPool)
        {
            if (IsNewBatch(batchId))
            {
                StartNewBatch(batchId);
            }
        }
    }

    private bool IsCancelledBatch(int batchId)
    {
        return batchId <= _canceledBatchId;
    }

    private bool IsNewBatch(int batchId)
    {
        return batchId > _latestBatchId;
    }

    private void StartNewBatch(int batchId)
    {
        CancelQueries();
        UpdateLatestBatchId(batchId);
    }

    public void CancelQueries()
    {
        lock (_commandPool)
        {
            // Nothing is cancelled unless a pooled query belongs to the latest batch; when one
            // does, every pooled query is cancelled, whatever its batch. The ToList snapshot keeps
            // the loop valid if a Cancel call changes the pool on this thread through the
            // reentrant lock.
            if (AnyQueriesActive)
            {
                foreach (var command in _commandPool.ToList())
                {
                    command.Cancel();
                }
            }
        }
    }

    private void UpdateLatestBatchId(int batchId)
    {
        _latestBatchId = batchId;
        _canceledBatchId = batchId - 1;
    }

    // Do not remove from the pool!
    public bool AnyQueriesActive
    {
        get
        {
            lock (_commandPool)
            {
                return _commandPool.Any(command => command.BatchId == _latestBatchId);
            }
        }
    }

    public bool IsBatchIdTrackable(int batchId)
    {
        return batchId != UntrackableBatchId;
    }

    public void Release(ICancelableQuery command)
    {
        lock (_commandPool)
        {
            _commandPool.Remove(command);
        }

        // Listeners are called outside the lock here, while Track notifies them with the lock
        // held.
        foreach (var queryListener in _queryListeners)
        {
            queryListener.OnQueryEnd(this);
        }
    }

    private void Track(ICancelableQuery command)
    {
        _commandPool.Add(command);
        foreach (var queryListener in _queryListeners)
        {
            queryListener.OnQueryStart(this);
        }
    }
}
