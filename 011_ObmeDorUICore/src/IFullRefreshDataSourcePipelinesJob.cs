using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.Jobs;

namespace ObmeDor.UICore;

/// <summary>
/// Refreshes every pipeline of a data source with the given refresh job, then saves the pipelines it changed
/// (068's FullRefreshDataSourcePipelinesJob; the AX connector's virtual-company refresh runs one).
/// </summary>
public interface IFullRefreshDataSourcePipelinesJob<out T> : IRefreshDataSourcePipelinesJob<T>
    where T : IJob, IModifiedPipelinesProvider
{
}
