using ObmeDor.Core.DomainModel.Pipelines.Loaders;

namespace ObmeDor.Core.IncrementalLoad;

/// <summary>
/// The whole source table is loaded, for the reason given.
/// </summary>
public record FullLoadSourceLoadPlan(IFullLoadReason Reason) : ISourceLoadPlan;

/// <summary>
/// The source table is not loaded this time, for the reason given.
/// </summary>
public record SkipSourceMaterializationPlan(DataSourceMigrationSkipReason SkipReason) : ISourceMaterializationPlan;
