/*
 * A job for one process script that holds the script and its statement jobs. T is covariant and
 * must be an IProcessScript.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Jobs
{
    using ObmeDor.Core.Jobs;
    using Processing.Scripts;
    using System.Collections.Generic;

    public interface IProcessScriptJob<out T> : IJob
        where T : IProcessScript
    {
        IReadOnlyList<IProcessScriptStatementJob> ProcessScriptStatementJobs { get; }
        T ProcessScript { get; }
    }
}
