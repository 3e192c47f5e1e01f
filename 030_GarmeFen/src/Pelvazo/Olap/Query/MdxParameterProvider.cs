/*
 * Turns a paging rectangle into the start index and item count for columns and rows. When an axis
 * of the query has an axis count template, the start shifts by one and the end extends by one.
 * Columns and rows follow the same arithmetic, each checking its own axis.
 */
namespace Pelvazo.Olap.Query
{
    internal class MdxParameterProvider
    {
        private AnalysisQuery _Query;

        public MdxParameterProvider(AnalysisQuery query)
        {
            _Query = query;
        }

        /// <summary>
        /// A start of zero or less is never shifted, so with a template the page at 0 keeps its
        /// start but still gains one item at the end.
        /// </summary>
        public int GetColumnStart(IPagingRectangle page)
        {
            if(!ColumnsHaveAxisCountTemplate || page.ColumnsStart <= 0)
            {
                return page.ColumnsStart;
            }

            return page.ColumnsStart + 1;
        }

        /// <summary>
        /// With a template, start 10 and end 19 become start 11 and end 20, giving 10; with start 0
        /// the count becomes 21. An end of int.MaxValue is left as is to avoid overflow.
        /// </summary>
        public int GetColumnCount(IPagingRectangle page)
        {
            int start = GetColumnStart(page);
            int end = page.ColumnsEnd;

            if(ColumnsHaveAxisCountTemplate && end != int.MaxValue)
            {
                end = end + 1;
            }

            int columnCount = end - start + 1;

            // This is reached when end is below start minus one. It is also reached when end is
            // int.MaxValue and start is 0, because end - start + 1 then wraps negative in default
            // unchecked arithmetic; both cases mean no limit.
            if(columnCount < 0){
                return int.MaxValue;
            }

            return columnCount;
        }

        public int GetRowStart(IPagingRectangle page)
        {
            if(!RowsHaveAxisCountTemplate || page.RowsStart <= 0)
            {
                return page.RowsStart;
            }

            return page.RowsStart + 1;
        }

        public int GetRowCount(IPagingRectangle page)
        {
            int start = GetRowStart(page);
            int end = page.RowsEnd;

            if(RowsHaveAxisCountTemplate && end != int.MaxValue)
            {
                end = end + 1;
            }

            int rowCount = end - start + 1;

            if(rowCount < 0){
                return int.MaxValue;
            }

            return rowCount;
        }

        /// <summary>
        /// A missing columns axis counts as having no template.
        /// </summary>
        private bool ColumnsHaveAxisCountTemplate
        {
            get { return _Query.ColumnsAxis != null && _Query.ColumnsAxis.HasAxisCountTemplate; }
        }

        private bool RowsHaveAxisCountTemplate
        {
            get { return _Query.RowsAxis != null && _Query.RowsAxis.HasAxisCountTemplate; }
        }
    }
}
