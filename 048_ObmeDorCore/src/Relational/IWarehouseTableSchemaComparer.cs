/*
 * Compares two warehouse table schemas for equivalence and matching constraints, and lists the
 * columns added or removed going from an old schema to a new one.
 */
using System.Collections.Generic;

namespace ObmeDor.Core.Relational
{
    public interface IWarehouseTableSchemaComparer
    {
        bool AreEquivalent(WarehouseTableSchema x, WarehouseTableSchema y); 
        bool ConstraintsMatch(WarehouseTableSchema x, WarehouseTableSchema y);

        /// <summary>
        /// Each diff has one overload on whole schemas and one on column lists; both take the old
        /// schema first and the new one second.
        /// </summary>
        IEnumerable<WarehouseTableColumn> GetAddedColumns(WarehouseTableSchema oldSchema, WarehouseTableSchema newSchema);
        IEnumerable<WarehouseTableColumn> GetAddedColumns(IReadOnlyList<WarehouseTableColumn> oldSchema, IReadOnlyList<WarehouseTableColumn> newSchema);
        IEnumerable<WarehouseTableColumn> GetRemovedColumns(WarehouseTableSchema oldSchema, WarehouseTableSchema newSchema);
        IEnumerable<WarehouseTableColumn> GetRemovedColumns(IReadOnlyList<WarehouseTableColumn> oldSchema, IReadOnlyList<WarehouseTableColumn> newSchema);
    }
}
