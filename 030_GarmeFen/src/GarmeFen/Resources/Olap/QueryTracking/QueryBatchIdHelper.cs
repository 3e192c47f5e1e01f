/*
 * Keeps the current request's query batch id and a web-call flag in AsyncLocal slots, so both flow
 * into code started or awaited later in the same async flow. Dispose resets them to
 * UntrackableBatchId and false, not to earlier values.
 */
using System.Threading;

namespace GarmeFen.Resources.Olap.QueryTracking;

public class QueryBatchIdHelper : IDisposable
{
    private static AsyncLocal<int> _currentIdQueryBatchId = new AsyncLocal<int>();
    private static AsyncLocal<bool> _isWebMethodCall = new AsyncLocal<bool>();

    private QueryBatchIdHelper(int batchId)
    {
        _currentIdQueryBatchId.Value = batchId;
        _isWebMethodCall.Value = true;
    }

    /// <summary>
    /// A null id returns null, which a using statement accepts and then skips disposing. Before any
    /// id is set, CurrentId reads 0.
    /// </summary>
    public static QueryBatchIdHelper? SetBatchIdForRequest(int? batchId)
    {
        if (batchId is not null)
        {
            return new QueryBatchIdHelper(batchId.Value);
        }
        else
        {
            return null;
        }
    }

    public static int CurrentId
    {
        get { return _currentIdQueryBatchId.Value; }
    }

    public static bool IsWebMethodCall
    {
        get { return _isWebMethodCall.Value; }
    }

    public void Dispose()
    {
        _currentIdQueryBatchId.Value = QueryTracker.UntrackableBatchId;
        _isWebMethodCall.Value = false;
    }
}
