/*
 * Describes a warehouse table's physical layout: its columns and unique constraints, whether the
 * primary key is clustered, and whether the table uses column store.
 */
using System.Collections.Generic;

namespace ObmeDor.Core.Relational
{
    public interface IWarehouseTableSchema
    {
        IReadOnlyList<IWarehouseTableUniqueConstraint> Constraints { get; }
        IReadOnlyList<WarehouseTableColumn> Columns { get; }
        bool PrimaryKeyIsClustered { get; }

        bool IsColumnStore { get; }
    }

    public interface IWarehouseTableUniqueConstraint
    {
        /// <summary>
        /// Constraint columns are referred to by name.
        /// </summary>
        IReadOnlyList<string> Columns { get; }
        bool Clustered { get; }
    }
}
