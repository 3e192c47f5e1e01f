/*
 * One order-by entry, a column plus sort order, which the query generator renders.
 */
namespace ObmeDor.SqlGraph
{
    public class QOrderBy
    {
        public QOrderBy()
        {
        }

        public QOrderBy(QColumn column, ColumnSortOrder sortOrder)
        {
            Column = column;
            Order  = sortOrder;
        }

        /// <summary>
        /// Both properties are settable, so an entry can be changed after construction.
        /// </summary>
        public QColumn          Column { get; set; }
        public ColumnSortOrder  Order  { get; set; }

        public string GenerateSql (IQuerySqlGenerator generator)
        {
            return generator.GenerateSql (this);
        }
    }
}
