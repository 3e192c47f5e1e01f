/*
 * Pairs a table schema with its rows as an enumerable sequence.
 */
using ObmeDor.Core.Relational;
using System.Collections.Generic;

namespace ObmeDor.Warehouse
{
    public interface IDatabaseDataTable
    {
        IDataTableSchema Schema { get; }
        IEnumerable<IDataRow> Rows { get; }
    }
}
