/*
 * Describes a composite job that pairs a refresh job reporting modified pipelines with a job that
 * saves pipelines.
 */
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.Jobs;

namespace ObmeDor.UICore;

public interface IRefreshDataSourcePipelinesJob<out T> : IJob where T : IJob, IModifiedPipelinesProvider
{
    T RefreshJob { get; }
    ISavePipelinesJob SavePipelinesJob { get; }
}
