/*
 * Reconciles a stored history table schema with a newly computed column list. Columns identical on
 * both sides pass through unchanged. Columns sharing a name but differing in any property are
 * merged under strict rules. The added and removed columns reported by the comparer are both kept.
 * The result copies every other property of the old schema and lists unchanged, then changed, then
 * added, then removed columns. Because the sequences are lazy, a forbidden change raises
 * DestructiveHistoryTableChangeException only when ToList runs.
 */
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.History;

public class HistoryTableSchemaMerger : IHistoryTableSchemaMerger
{
    private readonly IWarehouseTableSchemaComparer tableSchemaComparer;

    public HistoryTableSchemaMerger(IWarehouseTableSchemaComparer tableSchemaComparer)
    {
        this.tableSchemaComparer = tableSchemaComparer;
    }

    public WarehouseTableSchema Merge(WarehouseTableSchema oldSchema, IReadOnlyList<WarehouseTableColumn> newSchema)
    {
        var changedColumns = GetChangedColumns(oldSchema, newSchema)
                             .Select(c => MergeColumn(c.Old, c.New));
        var mergedSchemaColumns = GetUnchangedColumns(oldSchema, newSchema).Concat(changedColumns)
                                                                           .Concat(tableSchemaComparer.GetAddedColumns(oldSchema.Columns, newSchema))
                                                                           .Concat(tableSchemaComparer.GetRemovedColumns(oldSchema.Columns, newSchema))
                                                                           .ToList();
        return oldSchema with { Columns = mergedSchemaColumns };
    }

    /// <summary>
    /// Matching is by name only, and ToDictionary throws if the old schema has two columns with the
    /// same name. Pairs that are equal are dropped because GetUnchangedColumns already emits them,
    /// so no column appears twice.
    /// </summary>
    private static IEnumerable<(WarehouseTableColumn Old, WarehouseTableColumn New)> GetChangedColumns(WarehouseTableSchema oldSchema, IReadOnlyList<WarehouseTableColumn> newSchema)
    {
        // Using dictionary for efficient querying because IReadOnlyList does not necessarily have efficient indexing
        var oldColumns = oldSchema.Columns.ToDictionary(c => c.Name);
        var diffColumns = newSchema.Where(c => oldColumns.ContainsKey(c.Name))
                                   .Select(c => (oldColumns[c.Name], c))
                                   .Where(diff => !diff.Item1.Equals(diff.Item2));
        return diffColumns;
    }

    private static IEnumerable<WarehouseTableColumn> GetUnchangedColumns(WarehouseTableSchema oldSchema, IReadOnlyList<WarehouseTableColumn> newSchema)
    {
        // Lookup relies on WarehouseTableColumn equality, so only columns identical in every
        // compared property count as unchanged. Their order follows the new list.
        var oldColumns = oldSchema.Columns.ToHashSet();
        var unchangedColumns = newSchema.Where(oldColumns.Contains);
        return unchangedColumns;
    }

    private static WarehouseTableColumn MergeColumn(WarehouseTableColumn oldColumn, WarehouseTableColumn newColumn)
    {
        // Example: old Amount is integer and non-null, new Amount is numeric and nullable. If
        // integer is assignable to numeric, the result is numeric and nullable, with the old key
        // flag, ordinal and collation. Making a column nullable is allowed, but making it non-null
        // is not.
        if (!oldColumn.DataType.IsAssignableTo(newColumn.DataType))
            throw new DestructiveHistoryTableChangeException($"{oldColumn.DataType} cannot be converted to {newColumn.DataType}");

        var patchedDataType = newColumn.DataType;
        if (oldColumn.IsNullable != newColumn.IsNullable)
            if (!newColumn.IsNullable)
                throw new DestructiveHistoryTableChangeException("Nullable column cannot be converted to non-null column");

        var patchedIsNullable = newColumn.IsNullable;
        // Key flag and collation must match exactly, so the patched values equal either side.
        // KeyOrdinal always comes from the old column, so a column differing only in KeyOrdinal
        // merges back to the old ordinal.
        if (oldColumn.IsKey != newColumn.IsKey)
            throw new DestructiveHistoryTableChangeException("Cannot change History table keys");

        var patchedIsKey = oldColumn.IsKey;
        if (oldColumn.Collation != newColumn.Collation)
            throw new DestructiveHistoryTableChangeException("Cannot change History table column collations");

        var patchedCollation = oldColumn.Collation;
        return new WarehouseTableColumn(oldColumn.Name, patchedDataType, patchedIsKey, patchedIsNullable, oldColumn.KeyOrdinal, patchedCollation);
    }
}
