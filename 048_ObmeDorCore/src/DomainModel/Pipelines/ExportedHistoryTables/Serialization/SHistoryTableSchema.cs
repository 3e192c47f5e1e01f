using System.Collections.Generic;

namespace ObmeDor.Core.DomainModel.Pipelines.ExportedHistoryTables.Serialization;

/// <summary>
///     Describes the table format of the <see cref="Warehouse.SnapshotHistoryTable" />
/// </summary>
public class SHistoryTableSchema
{
    /// <summary>
    ///     The columns in the row key
    /// </summary>
    public required List<SWarehouseTableColumn> Keys { get; set; }

    /// <summary>
    ///     The columns being tracked in the row
    /// </summary>
    public required List<SWarehouseTableColumn> TrackedColumns { get; set; }

    /// <summary>
    ///     The column containing the revision
    /// </summary>
    public required SWarehouseTableColumn Revision { get; set; }

    /// <summary>
    ///     The column containing the start of the revision's effectiveness
    /// </summary>
    public required SWarehouseTableColumn RevisionStart { get; set; }

    /// <summary>
    ///     The column representing the end of the revision's effectiveness.
    ///     Null checks in are allowed for this column
    /// </summary>
    public required SWarehouseTableColumn RevisionEnd { get; set; }
}
