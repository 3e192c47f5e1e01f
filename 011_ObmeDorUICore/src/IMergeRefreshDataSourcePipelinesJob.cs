using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.Jobs;

namespace ObmeDor.UICore;

/// <summary>
/// Refreshes the pipelines whose loaders depend on a data source with the given refresh job (merging the
/// refreshed schema), then saves the pipelines it changed (068's MergeRefreshDataSourcePipelinesJob; the
/// solution upgrade and MergeRefreshDataSourcePipelinesSchemasRunner run one).
/// </summary>
public interface IMergeRefreshDataSourcePipelinesJob<out T> : IRefreshDataSourcePipelinesJob<T>
    where T : IJob, IModifiedPipelinesProvider
{
}
