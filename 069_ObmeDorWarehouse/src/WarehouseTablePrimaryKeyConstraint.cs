/*
 * Primary key definition made up of ordered index columns and a clustered flag.
 */
namespace ObmeDor.Warehouse
{
    using System.Collections.Generic;

    /// <summary>
    /// Record equality compares the Columns list by reference, so equal contents held in separate
    /// lists make unequal constraints.
    /// </summary>
    public record WarehouseTablePrimaryKeyConstraint(IReadOnlyList<DatabaseIndexColumn> Columns, bool Clustered);
}
