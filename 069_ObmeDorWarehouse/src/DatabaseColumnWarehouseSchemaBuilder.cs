using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.Relational;

namespace ObmeDor.Warehouse
{
    /// <summary>
    /// Builds a table's schema from what the database reports (written from the SQL Server executor's
    /// GetWarehouseTableSchemas): a column is a key when the primary key lists it, its key ordinal being
    /// its place in that key; a table without a primary key keeps the default clustered flag.
    /// </summary>
    public class DatabaseColumnWarehouseSchemaBuilder : IDatabaseColumnWarehouseSchemaBuilder
    {
        public WarehouseTableSchema Build(IEnumerable<WarehouseDatabaseColumn> columns,
                                          WarehouseTablePrimaryKeyConstraint primaryKeyConstraint,
                                          IEnumerable<WarehouseTableUniqueConstraint> constraints,
                                          bool isColumnStore)
        {
            var keyNames = primaryKeyConstraint?.Columns.Select(c => c.ColumnName).ToList() ?? new List<string>();
            var tableColumns = columns.Select(c =>
            {
                var ordinal = keyNames.IndexOf(c.ColumnName);
                return new WarehouseTableColumn(c.ColumnName, c.DataType, ordinal >= 0, c.IsNullable, ordinal >= 0 ? ordinal : null, c.Collation);
            }).ToList();
            return new WarehouseTableSchema(tableColumns, constraints.ToList(), primaryKeyConstraint?.Clustered ?? true, isColumnStore);
        }
    }
}
