/*
 * Turns column lists into warehouse table schemas. The two preview builders ignore keys and use
 * column-store storage unless the ForceRowStorePreviews switch is on. The staging builder marks
 * key columns, takes its column-store setting from the process options, and clusters the primary
 * key only for row-store tables. No schema gets unique constraints.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using JetBrains.Annotations;
using Pelvazo.Collections;
using Pelvazo.FeatureSwitching;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.Relational
{
    [SingleInstance(As = new[] { typeof(IWarehouseSchemaBuilder) })]
    internal class WarehouseSchemaBuilder : IWarehouseSchemaBuilder
    {
        /// <summary>
        /// Build Warehouse Table Schema for staging preview
        /// </summary>
        /// <remarks>Do not include Key columns in the schema because there is no guarantee that rows are unique</remarks>
        public WarehouseTableSchema BuildForStagingPreview([NotNull] IReadOnlyList<IColumn> columns)
        {
            // Staging and warehouse previews currently build identical schemas; only the feature
            // switch changes the storage type.
            return BuildSchemaWithoutKeys(columns, isColumnStore: !ModellerCoreSwitch.ForceRowStorePreviews.Enabled);
        }

        /// <summary>
        /// Build Warehouse Table Schema for warehouse preview
        /// </summary>
        /// <remarks>Do not include Key columns in the schema because there is no guarantee that rows are unique</remarks>
        public WarehouseTableSchema BuildForWarehousePreview([NotNull] IReadOnlyList<IColumn> columns)
        {
            return BuildSchemaWithoutKeys(columns, isColumnStore: !ModellerCoreSwitch.ForceRowStorePreviews.Enabled);
        }

        /// <summary>
        /// Build Warehouse Table Schema for staging 
        /// </summary>
        public WarehouseTableSchema BuildForStaging([NotNull] IReadOnlyList<IColumn> columns, [NotNull] IEnumerable<ColumnId> keys, [NotNull] ModelProcessOptions modelProcessOptions)
        {
            // Materializes the keys once, so IndexOf can run against a list for every column.
            return BuildSchemaWithKeys(columns, keys.ToArray(), modelProcessOptions.ColumnarStoreTablesEnabled());
        }

        static WarehouseTableSchema BuildSchemaWithKeys(IReadOnlyList<IColumn> columns, IReadOnlyList<ColumnId> keys, bool isColumnStore)
        {
            var schemaColumns = columns.Select(col => BuildColumnWithKeys(col, keys)).ToArray();
            var constraints = Array.Empty<WarehouseTableUniqueConstraint>();
            // A clustered primary key is requested only when the table is not column-store.
            return new WarehouseTableSchema(schemaColumns, constraints, PrimaryKeyIsClustered: !isColumnStore, isColumnStore);
        }

        static WarehouseTableSchema BuildSchemaWithoutKeys(IReadOnlyList<IColumn> columns, bool isColumnStore)
        {
            var schemaColumns = columns.Select(BuildColumnWithoutKeys).ToArray();
            var constraints = Array.Empty<WarehouseTableUniqueConstraint>();
            // Previews never cluster a primary key, whatever the storage type.
            return new WarehouseTableSchema(schemaColumns, constraints, PrimaryKeyIsClustered: false, isColumnStore);
        }

        static WarehouseTableColumn BuildColumnWithKeys(IColumn column, IReadOnlyList<ColumnId> keys)
        {
            // The key ordinal is the column id's position in keys. For keys [C, A], column A gets
            // ordinal 1 and is non-nullable. Column B gets -1, so it is nullable with a null
            // KeyOrdinal. A key id with no matching column has no effect, and a repeated key id
            // takes its first position.
            var keyOrdinal = keys.IndexOf(column.Id);
            var isKeyColumn = keyOrdinal != -1;

            return new WarehouseTableColumn(
                Name: column.Name.Database,
                DataTypeExtensions.ToSqlDataType(column.DataType),
                IsKey: isKeyColumn,
                IsNullable: !isKeyColumn,
                KeyOrdinal: isKeyColumn ? keyOrdinal : (int?)null,
                Collation: null
            );
        }

        static WarehouseTableColumn BuildColumnWithoutKeys(IColumn column)
        {
            // Sets only the name, the SQL type and a null collation; no key information is passed.
            return new WarehouseTableColumn(
                name: column.Name.Database,
                DataTypeExtensions.ToSqlDataType(column.DataType), collation: null);
        }
    }
}
