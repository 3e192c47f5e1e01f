using System.Collections.Generic;
using ObmeDor.Core.Relational;

namespace ObmeDor.Warehouse
{
    /// <summary>
    /// A query result read from the warehouse: the columns' schema and the rows (read lazily, as
    /// the executor hands them over).
    /// </summary>
    public sealed class DatabaseDataTable : IDatabaseDataTable
    {
        public DatabaseDataTable(IDataTableSchema schema, IEnumerable<IDataRow> rows)
        {
            Schema = schema;
            Rows = rows;
        }

        public IDataTableSchema Schema { get; }

        public IEnumerable<IDataRow> Rows { get; }
    }
}
