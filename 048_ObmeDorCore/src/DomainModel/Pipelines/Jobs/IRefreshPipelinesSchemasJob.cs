/*
 * A job that is also a modified-pipelines provider and exposes its refresh job groups as a
 * read-only list.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Jobs
{
    using ObmeDor.Core.Jobs;
    using System.Collections.Generic;

    public interface IRefreshPipelinesSchemasJob : IJob, IModifiedPipelinesProvider
    {
        IReadOnlyList<RefreshPipelineSchemasJobGroup> RefreshPipelineSchemasJobGroups { get; }
    }
}
