/*
 * Column list of a streamed table, with access by index and ordinal lookup by ColumnId.
 */
using System.Collections.Generic;

namespace ObmeDor.Core.Relational.Data
{
    public interface IStreamDataTableSchema
    {
        IReadOnlyList<IColumn> Columns { get; }

        IColumn this[int index] { get; }
        int Ordinal(ColumnId columnId);
    }
}
