/*
 * Adds SwapAxes, which shows any paging rectangle with columns and rows exchanged. It wraps the
 * rectangle and reads the wrapped instance on every access, so later values come from that
 * instance rather than from a copy.
 */
using System;

namespace Pelvazo.Olap.Query
{
    public static class PagingRectangleExtensions
    {
        public static IPagingRectangle SwapAxes(this IPagingRectangle page)
        {
            return new AxisSwappedPagingRectangle(page);
        }

        private class AxisSwappedPagingRectangle : IPagingRectangle
        {
            private readonly IPagingRectangle _page;

            public AxisSwappedPagingRectangle(IPagingRectangle page)
            {
                _page = page;
            }
            public int ColumnsStart => _page.RowsStart;
            public int ColumnsEnd => _page.RowsEnd;
            public int RowsStart => _page.ColumnsStart;
            public int RowsEnd => _page.ColumnsEnd;
            public bool ExpandedByOne => _page.ExpandedByOne;
            public bool IsEntire => _page.IsEntire;
            public bool IsNone => _page.IsNone;

            public bool IsFirstPage => _page.IsFirstPage;
            public int Width => _page.Height;
            public int Height => _page.Width;

            /// <summary>
            /// The wrapped rectangle is expanded and the result is wrapped again, so the swap still
            /// holds after expansion.
            /// </summary>
            public IPagingRectangle ExpandByOne()
            {
                return new AxisSwappedPagingRectangle(_page.ExpandByOne());
            }
            /// <summary>
            /// Widening columns is not supported on a swapped view and throws
            /// NotImplementedException.
            /// </summary>
            public IPagingRectangle UnlimitedColumns()
            {
                throw new NotImplementedException("Shouldn't need unlimited columns on a rows-only query");
            }
        }
    }
}
