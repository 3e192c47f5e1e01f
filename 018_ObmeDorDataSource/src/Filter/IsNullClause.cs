/*
 * Leaf filter condition on whether a named column is null, carrying the column's source data type
 * and a not flag.
 */
using ObmeDor.DataSource.DataTypes;

namespace ObmeDor.DataSource.Filter
{
    public class IsNullClause : IClause
    {
        public IsNullClause(string columnName, ISourceDataType dataType, bool not)
        {
            ColumnName = columnName;
            // The dataType argument is exposed as ColumnDataType, the same name the other clauses
            // use.
            ColumnDataType = dataType;
            Not = not;
        }

        public string ColumnName { get; }

        public ISourceDataType ColumnDataType { get; }

        public bool Not { get; }
    }
}
