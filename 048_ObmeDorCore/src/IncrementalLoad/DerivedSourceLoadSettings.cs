using ObmeDor.Core.DomainModel.Pipelines.Loaders;

namespace ObmeDor.Core.IncrementalLoad;

/// <summary>The incremental load settings for a derived source.</summary>
public record DerivedSourceLoadSettings(
	IncrementalLoadTimestampColumnSettings IncrementalLoadSettings,
	PartitionConfiguration PartitionLoadSettings,
	DeleteHandlingStrategy DeleteHandlingStrategy,
	DataLoadingStrategy DataLoadingStrategy,
	ActiveRange ActiveRange
);
