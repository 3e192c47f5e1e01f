namespace ObmeDor.Core.DomainModel.Pipelines.ExportedHistoryTables.Serialization;

/// <summary>
///     Represents a column in a warehouse table
/// </summary>
public class SWarehouseTableColumn
{
    /// <summary>
    ///     The name of the column
    /// </summary>
    public required string Name { get; set; }

    /// <summary>
    ///     The data type of the column
    /// </summary>
    public required SDataType DataType { get; set; }

    /// <summary>
    ///     True if this column is a key in the data model,
    ///     otherwise false if it is a data column
    /// </summary>
    public required bool IsKey { get; set; }

    /// <summary>
    ///     If this column is a key, this is the ordinal of the key column
    ///     within the list of key columns
    /// </summary>
    public required int? KeyOrdinal { get; set; }

    /// <summary>
    ///     True if the column accepts nulls
    /// </summary>
    public required bool IsNullable { get; set; }

    /// <summary>
    ///     The collation of the column
    /// </summary>
    public required SCollation Collation { get; set; }
}
