/*
 * Creates a job of type T for a list of pipeline ids, with a flag that selects full refresh.
 */
using ObmeDor.Core.Jobs;
using System.Collections.Generic;
using ObmeDor.Core.DomainModel;

namespace ObmeDor.Core.Source;

public interface IRefreshPipelinesJobFactory<out T> where T : IJob
{
    T CreateJob(IReadOnlyList<DomainObjectId> pipelineIds, bool fullRefresh);
}
