/*
 * Two flags: whether a query, and a cancelable query, is running.
 */
namespace GarmeFen.Portal.Controls
{
    public class QueryExecutingResponse
    {
        public bool QueryExecuting { get; set; }
        public bool CancelableQueryExecuting { get; set; }
    }
}
