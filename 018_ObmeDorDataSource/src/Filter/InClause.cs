/*
 * Leaf filter condition that tests a named column, described by its source data type, against a
 * set of source values, with a not flag.
 */
using System.Collections.Generic;
using ObmeDor.DataSource.DataTypes;

namespace ObmeDor.DataSource.Filter
{
    public class InClause : IClause
    {
        public InClause(string columnName, ISourceDataType columnDataType, bool not, IEnumerable<ISourceValue> values)
        {
            ColumnName = columnName;
            ColumnDataType = columnDataType;
            Not = not;
            Values = values;
        }

        public string ColumnName { get; }

        public ISourceDataType ColumnDataType { get; }

        public bool Not { get; }

        /// <summary>
        /// The sequence is stored without being copied, so a lazy sequence runs again each time it
        /// is enumerated.
        /// </summary>
        public IEnumerable<ISourceValue> Values { get; }
    }
}
