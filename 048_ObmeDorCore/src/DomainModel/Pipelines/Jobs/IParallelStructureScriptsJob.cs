/*
 * A job that exposes its structure script jobs as a read-only list.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Jobs
{
    using System.Collections.Generic;
    using ObmeDor.Core.Jobs;
    using Processing.Scripts;

    public interface IParallelStructureScriptsJob : IJob
    {
        IReadOnlyList<IProcessScriptJob<IStructureScript>> ProcessScriptJobs { get; }
    }
}
