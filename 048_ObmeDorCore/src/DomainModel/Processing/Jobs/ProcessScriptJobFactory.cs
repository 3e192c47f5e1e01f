using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Processing.Scripts;
using ObmeDor.Core.Jobs;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.DomainModel.Processing.Jobs;

/// <summary>
/// Defines a factory that will create process script jobs.
/// </summary>
[Autofac.AttributeExtensions.InstancePerDependency(As = [typeof(IProcessScriptJobFactory)])] // its interface sits in another namespace, so no naming convention finds it
public class ProcessScriptJobFactory : IProcessScriptJobFactory
{
    private readonly IActivityLoggingProcessScriptJobFactory _activityLoggingJobFactory;

    /// <summary>
    /// Initializes a new instance of the <see cref="ProcessScriptJobFactory"/> class.
    /// </summary>
    /// <param name="activityLoggingJobFactory">The <see cref="IActivityLoggingProcessScriptJobFactory"/> that will create and move jobs to the proccessing log.</param>
    public ProcessScriptJobFactory(IActivityLoggingProcessScriptJobFactory activityLoggingJobFactory)
    {
        _activityLoggingJobFactory = activityLoggingJobFactory;
    }

    /// <summary>
    /// Creates an <see cref="IProcessScriptJob{T}"/> for executing a process script when processing.
    /// </summary>
    /// <typeparam name="T">The type of <see cref="IProcessScript"/>that will be executed in the process.</typeparam>
    /// <param name="processScript">The <see cref="IProcessScript"/> to create an <see cref="IProcessScriptJob{T}"/> for.</param>
    /// <param name="processScriptStatementJobs">The <see cref="IProcessScriptStatementJob"/>s that will be executed in the process.</param> 
    /// <param name="errorBehavior">The <see cref="JobErrorBehavior"/> for the <see cref="IJob"/>.</param>
    /// <returns>The <see cref="IProcessScriptJob{T}"/>.</returns>
    public IProcessScriptJob<T> CreateProcessScriptJob<T>(T processScript, IReadOnlyList<IProcessScriptStatementJob> processScriptStatementJobs, JobErrorBehavior errorBehavior) where T : IProcessScript
    {
        // The inner job is wrapped so that the script's execution is recorded in the processing
        // log.
        var innerProcessScriptJob = new ProcessScriptJob<T>(processScriptStatementJobs, errorBehavior, processScript);
        return _activityLoggingJobFactory.CreateProcessScriptJob(innerProcessScriptJob);
    }
}
