/*
 * Compares a requested list of column ids with a loader's current column selection and exposes the
 * result as three lists. Requested ids are first resolved against the loader's source schema.
 * Additions and removals are then derived from that resolved list, so an id absent from the source
 * schema is neither selected nor added. Any currently selected id that is missing from the
 * resolved list is reported for removal.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Attributes;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Workers
{
    public class ColumnSelectionChanges : IColumnSelectionChanges
    {
        public ColumnSelectionChanges(ILoaderWithColumnSelection loader, [InstantHandle] IEnumerable<ColumnId> selectedColumnIds)
        {
            // This must run first because both later computations read SelectedColumns. The
            // requested ids are enumerated here only once.
            SelectedColumns = ComputeSelectedColumns(loader, selectedColumnIds);
            ColumnsToBeAdded = ComputeColumnsToBeAdded(loader, SelectedColumns);
            ColumnsToBeRemoved = ComputeColumnsToBeRemoved(loader, SelectedColumns);
        }

        public IReadOnlyList<IColumn> ColumnsToBeAdded { get; }
        public IReadOnlyList<ColumnId> ColumnsToBeRemoved { get; }
        public IReadOnlyList<IColumn> SelectedColumns { get; set; }

        private static IReadOnlyList<IColumn> ComputeSelectedColumns(ILoaderWithColumnSelection loader, [InstantHandle] IEnumerable<ColumnId> selectedColumns)
        {
            var sourceColumns = loader.SourceSchema.Columns.ToDictionary(c => c.Id);
            // Ids with no matching source column are filtered out, while the request's order and
            // any duplicates are kept. For example, requesting [A, X] against source columns {A,
            // B} yields [A].
            return selectedColumns.Select(c => sourceColumns.Get(c)).NotNull().ToArray();
        }

        private static IReadOnlyList<IColumn> ComputeColumnsToBeAdded(ILoaderWithColumnSelection loader, IReadOnlyList<IColumn> selectedColumns)
        {
            var columnSelection = loader.ColumnSelection.ColumnIds.ToHashSet();
            // For example, a current selection of {A, B} and selected columns [A, C] give [C] to
            // add.
            return selectedColumns.Where(c => !columnSelection.Contains(c.Id)).ToArray();
        }

        private static IReadOnlyList<ColumnId> ComputeColumnsToBeRemoved(ILoaderWithColumnSelection loader, IReadOnlyList<IColumn> selectedColumns)
        {
            var columns = selectedColumns.Select(c => c.Id).ToHashSet();
            // The same example gives [B] to remove, listed in the loader's selection order.
            return loader.ColumnSelection.ColumnIds.Where(c => !columns.Contains(c)).ToArray();
        }
    }
}
