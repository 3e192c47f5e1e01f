/*
 * Generic mapping for one value type: reads a TValue from a data row using its schema, and turns a
 * TValue into column and literal pairs.
 */
using System.Collections.Generic;
using ObmeDor.Core.Relational;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.IncrementalLoad
{
    public interface ITableStateRepositoryActions<TValue>
    {
        TValue GetValueFromRow(IDataRow row, IDataTableSchema schema);
        IEnumerable<(QColumn, QLiteral)> CreateValueColumns(TValue value);
    }
}
