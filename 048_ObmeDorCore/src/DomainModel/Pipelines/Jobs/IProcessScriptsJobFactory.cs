/*
 * Creates a read-only list of process script jobs from a sequence of scripts, a table id generator
 * and an error behavior.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Jobs
{
    using ObmeDor.Core.Jobs;
    using Processing.Scripts;
    using Relational;
    using System.Collections.Generic;

    public interface IProcessScriptsJobFactory
    {
        IReadOnlyList<IProcessScriptJob<T>> CreateJobs<T>(
            IEnumerable<T> processScripts, 
            ITableIdGenerator tableIdGenerator,
            JobErrorBehavior errorBehavior) 
            where T : IProcessScript;
    }
}
