/*
 * Describes changes to a column selection: columns to add are given as full IColumn objects,
 * columns to remove only by ColumnId, along with the currently selected columns.
 */
using System.Collections.Generic;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Workers
{
    public interface IColumnSelectionChanges
    {
        IReadOnlyList<IColumn> ColumnsToBeAdded { get; }

        IReadOnlyList<ColumnId> ColumnsToBeRemoved { get; }

        IReadOnlyList<IColumn> SelectedColumns { get; }
    }
}
