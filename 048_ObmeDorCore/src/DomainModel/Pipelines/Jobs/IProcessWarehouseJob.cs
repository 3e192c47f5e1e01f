/*
 * A job that exposes two read-only lists, one of pipeline processing job groups and one of data
 * script jobs.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Jobs
{
    using ObmeDor.Core.Jobs;
    using Processing.Scripts;
    using System.Collections.Generic;

    public interface IProcessWarehouseJob : IJob
    {
        IReadOnlyList<ProcessPipelineJobGroup> ProcessPipelineJobGroups { get; }
        IReadOnlyList<IProcessScriptJob<IDataScript>> ProcessScriptJobs { get; }
    }
}
