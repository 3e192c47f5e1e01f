namespace ObmeDor.Core.DomainModel.Pipelines.ExportedHistoryTables.Serialization;

/// <summary>
///     Describes the collation of the data type
/// </summary>
public class SCollation
{
    /// <summary>
    ///     The sorting method
    /// </summary>
    public required SCollationSortMethod SortMethod { get; set; }

    /// <summary>
    ///     True if the sorting is case sensitive
    /// </summary>
    public required bool CaseSensitive { get; set; }

    /// <summary>
    ///     True if the sorting is accent sensitive
    /// </summary>
    public required bool AccentSensitive { get; set; }
}
