using ObmeDor.Core.DomainModel.Pipelines.Jobs;

namespace ObmeDor.ModelUpdating.Jobs;

/// <summary>
/// Adds the data source column (the column naming each row's data supplier) to one pipeline.
/// </summary>
public interface IAddPipelineDataSourceColumnJob : IPipelineJob
{
}
