/*
 * Creates a cycle-checking schema refresh job for the given pipeline ids, with a flag for a full
 * refresh.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Jobs
{
    using System.Collections.Generic;

    public interface IRefreshPipelinesSchemasJobFactory
    {
        DependencyCycleCheckingRefreshPipelinesSchemasJob CreateJobToFailOnRefreshError(
            IReadOnlyList<DomainObjectId> pipelineIds,
            bool fullRefresh);
    }
}
