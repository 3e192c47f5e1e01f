/*
 * Supplies the built-in system actions (persistence cleanup and benchmark) that are injected as
 * dependencies.
 */
using System.Collections.Generic;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources.Events;

namespace GarmeFen.Resources.Events;

[SingleInstance(As = [typeof(IActionProvider)])]
public class SystemActionProvider : IActionProvider
{
    private readonly PersistenceCleanupAction persistenceCleanupAction;
    private readonly BenchmarkAction benchmarkAction;

    public SystemActionProvider(PersistenceCleanupAction persistenceCleanupAction, BenchmarkAction benchmarkAction)
    {
        this.persistenceCleanupAction = persistenceCleanupAction;
        this.benchmarkAction = benchmarkAction;
    }

    /// <summary>
    /// Each enumeration yields the same two instances in this order. Unlike the resource provider,
    /// it does not filter on Disabled or CanEvaluate.
    /// </summary>
    public IEnumerable<IAction> Actions
    {
        get
        {
            yield return persistenceCleanupAction;
            yield return benchmarkAction;
        }
    }
}
