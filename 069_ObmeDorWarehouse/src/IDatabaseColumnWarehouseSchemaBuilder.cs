/*
 * Turns database columns, a primary key, unique constraints and a column-store flag into a
 * WarehouseTableSchema.
 */
using System.Collections.Generic;
using ObmeDor.Core.Relational;

namespace ObmeDor.Warehouse
{
    public interface IDatabaseColumnWarehouseSchemaBuilder
    {
        /// <summary>
        /// The primary key is passed on its own, apart from the unique constraints.
        /// </summary>
        WarehouseTableSchema Build(IEnumerable<WarehouseDatabaseColumn> columns,
                                   WarehouseTablePrimaryKeyConstraint primaryKeyConstraint, 
                                   IEnumerable<WarehouseTableUniqueConstraint> constraints, 
                                   bool isColumnStore);
    }
}
