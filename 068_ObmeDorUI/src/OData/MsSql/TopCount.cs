/*
 * Renders a TOP clause, falling back to MsSqlODataQueryRunner.RowLimit when no count is given.
 */
namespace ObmeDor.UI.OData.MsSql
{
    internal class TopCount
    {
        public TopCount(long? topCount)
        {
            _topCount = topCount;
        }
        public override string ToString()
        {
            // A count of 50 gives "TOP 50", and null gives "TOP" followed by RowLimit.
            return $"TOP {_topCount ?? MsSqlODataQueryRunner.RowLimit}";
        }

        private long? _topCount;
    }
}
