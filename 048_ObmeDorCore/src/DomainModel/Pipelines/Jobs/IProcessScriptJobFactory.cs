/*
 * Creates a job for one process script from the script, its already built statement jobs and an
 * error behavior. The result keeps the script's exact type T.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Jobs
{
    using ObmeDor.Core.Jobs;
    using Processing.Scripts;
    using System.Collections.Generic;

    public interface IProcessScriptJobFactory
    {
        IProcessScriptJob<T> CreateProcessScriptJob<T>(
            T processScript, 
            IReadOnlyList<IProcessScriptStatementJob> processScriptStatementJobs,
            JobErrorBehavior errorBehavior)
            where T : IProcessScript;
    }
}
