/*
 * A query that can be cancelled and that carries a numeric batch id.
 */
namespace GarmeFen.Resources.Olap.QueryTracking
{
    public interface ICancelableQuery
    {
        void Cancel();
        int BatchId { get; }
    }
}
