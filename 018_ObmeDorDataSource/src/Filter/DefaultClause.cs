/*
 * Defines default filter clauses that each name a column. Two variants also carry a parameter
 * name, and one carries nothing beyond the column. The abstract base holds the column name shared
 * by all three, so callers tell the variants apart only by their runtime type.
 */
using System.Diagnostics;

namespace ObmeDor.DataSource.Filter
{
    [DebuggerDisplay("DefaultSourceFilterClause on {ColumnName} column")]
    public abstract class DefaultClause : IDefaultClause
    {
        protected DefaultClause(string columnName)
        {
            ColumnName = columnName;
        }

        public string ColumnName { get; }
    }

    public class HasValueDefaultClause : DefaultClause
    {
        public HasValueDefaultClause(string columnName)
            : base(columnName)
        {
        }
    }

    public class EqualDefaultClause : DefaultClause
    {
        public EqualDefaultClause(string columnName, string parameterName)
            : base(columnName)
        {
            ParameterName = parameterName;
        }

        /// <summary>
        /// The parameter name is stored as given, and nothing here checks that it is present or
        /// non-empty.
        /// </summary>
        public string ParameterName { get; }
    }

    public class InDefaultClause : DefaultClause
    {
        public InDefaultClause(string columnName, string parameterName)
            : base(columnName)
        {
            ParameterName = parameterName;
        }

        public string ParameterName { get; }
    }
}
