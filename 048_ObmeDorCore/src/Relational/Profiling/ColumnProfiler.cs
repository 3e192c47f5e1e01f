/*
 * Wraps an inner column profiler so that each profiling run stops at a configured deadline as well
 * as on the caller's cancellation. Both signals feed one linked token, and that token's source is
 * disposed when the call returns.
 */
using System;
using System.Threading;
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.Relational.Profiling;

/// <summary>
/// Performs <see cref="ColumnDataInfo" /> profiling on a specific column
/// </summary>
[SingleInstance(As = new[] { typeof(IColumnProfiler) })]
public class ColumnProfiler : IColumnProfiler
{
    private IInnerColumnProfiler _columnProfiler;
    private ProfilingTimeoutInSecondsSetting _profilingTimeout;

    public ColumnProfiler(
        IInnerColumnProfiler columnProfiler,
        ProfilingTimeoutInSecondsSetting profilingTimeout)
    {
        _columnProfiler = columnProfiler;
        _profilingTimeout = profilingTimeout;
    }

    public ColumnDataInfo ProfileColumn(ITableId tableId, IColumn column, IWarehouseCommandExecutor commandExecutor, CancellationToken cancellationToken)
    {
        // Linking keeps the caller's cancellation working while adding the deadline. The using
        // declaration disposes the source after the inner profiler returns.
        using var deadlineCTS = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
        // The setting is read in seconds: a Value of 30 cancels the token 30 seconds after this
        // line runs, even if the caller never cancels.
        deadlineCTS.CancelAfter(TimeSpan.FromSeconds(_profilingTimeout.Value));
        var token = deadlineCTS.Token;

        return _columnProfiler.ProfileColumn(tableId, column, commandExecutor, token);
    }
}
