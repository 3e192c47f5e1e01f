using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.DomainModel.Processing.Scripts;
using ObmeDor.Core.Jobs;

namespace ObmeDor.Core.DomainModel.Processing.Jobs;

/// <summary>
/// Runs a process script's statements one after another (as ProcessScriptJobFactory builds it); a
/// failed statement cancels the statements after it.
/// </summary>
public class ProcessScriptJob<T> : AggregateJob, IProcessScriptJob<T>
    where T : IProcessScript
{
    private readonly JobErrorBehavior _errorBehavior;

    public ProcessScriptJob(IReadOnlyList<IProcessScriptStatementJob> processScriptStatementJobs, JobErrorBehavior errorBehavior, T processScript)
    {
        ProcessScriptStatementJobs = processScriptStatementJobs;
        _errorBehavior = errorBehavior;
        ProcessScript = processScript;
    }

    public IReadOnlyList<IProcessScriptStatementJob> ProcessScriptStatementJobs { get; }

    public T ProcessScript { get; }

    public override JobErrorBehavior ErrorBehavior => _errorBehavior;

    protected override IEnumerable<IJob> Children => ProcessScriptStatementJobs;
}
