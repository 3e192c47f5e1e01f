namespace ObmeDor.SqlGraph
{
    /// <summary>
    /// Holds the target table and one row of column values; the generator writes the whole insert
    /// text.
    /// </summary>
    public class QInsert
      : QModifyTable
    {
        private readonly List<QColumnBase> _columns = new List<QColumnBase> ();
        private readonly List<QLiteral>    _values  = new List<QLiteral> ();

        public QInsert (ITableId table)
            : base (table)
        {
        }

        /// <summary>
        /// Columns and values keep the order they were added in, the i-th value going to the i-th
        /// column.
        /// </summary>
        public IReadOnlyList<QColumnBase> Columns => _columns;

        public IReadOnlyList<QLiteral> Values => _values;

        public void AddColumnValuePair (QColumnBase column, QLiteral value)
        {
            _columns.Add (column);
            _values.Add (value);
        }

        public override string GenerateSql (IModifySqlGenerator generator)
        {
            return generator.GenerateSql (this);
        }
    }
}
