using ObmeDor.Core.DomainModel.Pipelines.Jobs;

namespace ObmeDor.ModelUpdating.Jobs;

/// <summary>
/// Adds the data source column to one pipeline's keys, after its step schemas are refreshed.
/// </summary>
public interface IUpdatePipelineDataSourceKeysJob : IPipelineJob
{
}
