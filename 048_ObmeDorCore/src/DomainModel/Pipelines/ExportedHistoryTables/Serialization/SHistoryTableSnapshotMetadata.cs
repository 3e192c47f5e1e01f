namespace ObmeDor.Core.DomainModel.Pipelines.ExportedHistoryTables.Serialization;

/// <summary>
///     Contains metadata about a pack file storing a warehouse snapshot.
/// </summary>
public class SHistoryTableSnapshotMetadata
{
    /// <summary>
    ///     The inner format of the table snapshot
    /// </summary>
    public required SHistoryTableSchema HistoryTableSchema { get; set; }

    /// <summary>
    ///     The mode in which the snapshot has been compressed.
    /// </summary>
    public required SCompressionMode CompressionMode { get; set; }
}
