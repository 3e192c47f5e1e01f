/*
 * Load settings that carry only a partition configuration, compared by value.
 */
using ObmeDor.Core.DomainModel.Pipelines.Loaders;


namespace ObmeDor.Core.IncrementalLoad;

public record PartitionedSourceLoadSettings(PartitionConfiguration PartitionConfiguration) :
   ISourceLoadSettings;
