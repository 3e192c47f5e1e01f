/*
 * Warehouse table schema holding columns, unique constraints and storage flags, plus an extension
 * that lists the key columns in key order.
 */
using Pelvazo.Collections;
using ObmeDor.SqlGraph.DataTypes;

namespace ObmeDor.Core.Relational
{
    public static class WarehouseTableSchemaExtensions
    {
        /// <summary>
        /// Keeps only key columns and sorts them by KeyOrdinal. Null ordinals sort first, and the
        /// stable sort keeps ties in column order.
        /// </summary>
        public static IReadOnlyList<WarehouseTableColumn> KeyColumns(this WarehouseTableSchema schema) => schema.Columns.Where(c => c.IsKey)
                                                                                                                      .OrderBy(c => c.KeyOrdinal)
                                                                                                                      .ToList();
    }

    public record WarehouseTableSchema(IReadOnlyList<WarehouseTableColumn> Columns,
        IReadOnlyList<WarehouseTableUniqueConstraint> Constraints, bool PrimaryKeyIsClustered, bool IsColumnStore)
    {
        /// <summary>
        /// With no constraints, the schema assumes a clustered primary key and row storage.
        /// </summary>
        public WarehouseTableSchema(IReadOnlyList<WarehouseTableColumn> columns)
            : this(columns, Array.Empty<WarehouseTableUniqueConstraint>(), true, false) { }

        /// <summary>
        /// Derives PrimaryKeyIsClustered from None applied to the constraints' Clustered flags, and
        /// leaves column store off.
        /// </summary>
        public WarehouseTableSchema(IReadOnlyList<WarehouseTableColumn> columns,
            IReadOnlyList<WarehouseTableUniqueConstraint> constraints)
            : this(columns, constraints, constraints.None(c => c.Clustered), false) { }
    }
}
