/*
 * Incremental load settings built on a partition configuration, which always report that deletes
 * are synchronized.
 */
using ObmeDor.Core.DomainModel.Pipelines.Loaders;

namespace ObmeDor.Core.IncrementalLoad;

public record PartitionedIncrementalLoadSettings(PartitionConfiguration PartitionConfiguration)
    : IIncrementalLoadSettings
{
/// <inheritdoc />
    public bool SynchronizesDeletes => true;
}
