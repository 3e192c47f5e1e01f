using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.DomainModel.Processing.Scripts;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Processing.Jobs;

/// <summary>
/// Factory for creating <see cref="IProcessScriptJob{T}"/> instances.
/// </summary>
[InstancePerDependency(As = [typeof(IProcessScriptsJobFactory)])] // its interface sits in another namespace, so no naming convention finds it
public class ProcessScriptsJobFactory : IProcessScriptsJobFactory
{
    private readonly IReadOnlyModel _model;
    private readonly IProcessScriptSqlConverter _processScriptSqlConverter;
    private readonly IProcessScriptJobFactory _processScriptJobFactory;
    private readonly IWarehouseOperationContext _warehouseOperationContext;

    /// <summary>
    /// Initializes a new instance of the <see cref="ProcessScriptsJobFactory"/> class.
    /// </summary>
    public ProcessScriptsJobFactory(IReadOnlyModel model, IProcessScriptSqlConverter processScriptSqlConverter, IProcessScriptJobFactory processScriptJobFactory, IWarehouseOperationContext warehouseOperationContext)
    {
        _model = model;
        _processScriptSqlConverter = processScriptSqlConverter;
        _processScriptJobFactory = processScriptJobFactory;
        _warehouseOperationContext = warehouseOperationContext;
    }

    /// <summary>
    /// Create single instances of <see cref="IProcessScriptJob{T}"/> for the supplied <see cref="IProcessScript"/>s.
    /// </summary>
    public IReadOnlyList<IProcessScriptJob<T>> CreateJobs<T>(IEnumerable<T> processScripts, ITableIdGenerator tableIdGenerator, JobErrorBehavior errorBehavior) where T : IProcessScript
    {
        // Scripts whose SQL conversion yields no statements are dropped, so the result can be
        // shorter than the input and may be empty. ToArray creates the jobs immediately rather
        // than when the list is read.
        return processScripts
            .Select(ps => CreateProcessScriptJob(ps, errorBehavior, tableIdGenerator))
            .Where(j => j.ProcessScriptStatementJobs.Any())
            .ToArray();
    }

    /// <summary>
    /// Creates an instance of a <see cref="IProcessScriptJob{T}"/> for the supplied process script.
    /// </summary>
    /// <typeparam name="T">The type of <see cref="IProcessScript"/> to create a job for.</typeparam>
    /// <param name="script">The process script to create a job for.</param>
    /// <param name="errorBehavior">The <see cref="JobErrorBehavior"/> for the <see cref="IJob"/>.</param>
    /// <param name="tableIdGenerator">The <see cref="ITableIdGenerator"/> that will generate table ids.</param>
    /// <returns>The <see cref="IProcessScriptJob{T}"/>.</returns>
    private IProcessScriptJob<T> CreateProcessScriptJob<T>(T script, JobErrorBehavior errorBehavior, ITableIdGenerator tableIdGenerator) where T : IProcessScript
    {
        return _processScriptJobFactory.CreateProcessScriptJob(script, CreateProcessScriptStatementJobs(script, tableIdGenerator), errorBehavior);
    }

    /// <summary>
    /// Creates an <see cref="IProcessScriptStatementJob"/> for each statement in the supplied <paramref name="processScript"/>.
    /// </summary>
    private IReadOnlyList<IProcessScriptStatementJob> CreateProcessScriptStatementJobs(IProcessScript processScript, ITableIdGenerator tableIdGenerator)
    {
        // Each statement job carries its zero-based position within the script; for example, a
        // script converting to three statements gets indexes 0, 1 and 2.
        return _processScriptSqlConverter.CreateSqlFromScript(processScript, tableIdGenerator, _model).Select((sql, i) => new ProcessScriptStatementJob(i, _warehouseOperationContext, processScript.ShowInLog, sql)).ToArray();
    }
}
