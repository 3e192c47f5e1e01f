/*
 * Builds warehouse table schemas with no unique constraints: each input column becomes a plain
 * column with its database name and SQL data type, and the column store flag is fixed when the
 * builder is created.
 */
using System.Collections.Generic;
using System.Linq;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.Relational;

internal class NoKeysWarehouseSchemaBuilder : IWarehouseSchemaBuilder
{
    private readonly bool isColumnStore;

    public NoKeysWarehouseSchemaBuilder(bool isColumnStore)
    {
        this.isColumnStore = isColumnStore;
    }

    /// <summary>
    /// Columns keep their input order, and the constraint list is always empty, whatever columns
    /// are passed in.
    /// </summary>
    public IWarehouseTableSchema Build(IReadOnlyList<IColumn> columns)
        => new WarehouseTableSchema(
            VisibleColumns: columns.Select(BuildColumnWithoutKeys)
                .ToList(),
            Constraints: new List<IWarehouseTableUniqueConstraint>(),
            IsNoKeyTable: false,
            IsColumnStore: isColumnStore);

    /// <summary>
    /// Only the database name and the converted data type are carried over from each column.
    /// </summary>
    private static IWarehouseTableColumn BuildColumnWithoutKeys(IColumn column) =>
        new WarehouseTableColumn(
            name: column.Name.Database,
            dataType: column.DataType.ToSqlDataType());
}
