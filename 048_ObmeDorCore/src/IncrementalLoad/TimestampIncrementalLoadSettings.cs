using ObmeDor.Core.DomainModel.Pipelines.Loaders;

namespace ObmeDor.Core.IncrementalLoad;

/// <summary>
/// Represents the settings for an incremental load using a timestamp column.
/// </summary>
public record TimestampIncrementalLoadSettings(IncrementalLoadTimestampColumnSettings TimestampColumnSettings, PartitionConfiguration BulkLoadPartitionConfiguration)
    : IIncrementalLoadSettings
{
    /// <inheritdoc cref="IIncrementalLoadSettings.SynchronizesDeletes" />
    public bool SynchronizesDeletes => false;
}
