using ObmeDor.Core.IncrementalLoad;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

/// <summary>
/// The incremental load settings a data source loader was configured with (the timestamp columns to
/// load by); none until they are set.
/// </summary>
public record ConfiguredSourceIncrementalSettings(IncrementalLoadTimestampColumnSettings IncrementalLoadSettings = null);
