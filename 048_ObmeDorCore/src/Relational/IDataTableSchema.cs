/*
 * Row schema whose columns are found by index or by name; HasColumn reports whether a name is
 * present.
 */
using System.Collections.Generic;

namespace ObmeDor.Core.Relational
{
    public interface IDataTableSchema
    {
        IReadOnlyList<DataRowColumn> Columns { get; }

        DataRowColumn this[int index] { get; }
        int Ordinal(string columnName);
        bool HasColumn(string columnName);
    }
}
