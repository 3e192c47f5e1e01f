/*
 * Applies the configured max-dop value to the warehouse with one command. Any failure is stored
 * rather than thrown, so IsInError can report it while ErrorBehavior lets processing continue.
 */
using System;
using System.Threading;
using Serilog;
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Warehouse;
using GarmeFen.Core.Settings.New;

using ObmeDor.Core.Jobs;
namespace ObmeDor.Core.DomainModel.Pipelines.Jobs;

[NoAutomaticRegistration]
public class ApplyMaxDopJob : Job, IApplyMaxDopJob
{
    private readonly WarehouseMaxDop _warehouseMaxDop;
    private readonly IWarehouseCommandExecutor _warehouseCommandExecutor;

    public ApplyMaxDopJob(
        WarehouseMaxDop warehouseMaxDop,
        IWarehouseCommandExecutor warehouseCommandExecutor)
    {
        _warehouseMaxDop = warehouseMaxDop;
        _warehouseCommandExecutor = warehouseCommandExecutor;
    }

    public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Continue;

    public Exception Exception { get; private set; }

    protected override bool IsInError => Exception != null;

    protected override void PerformAction(ILogger logger, CancellationToken cancellationToken)
    {
        try
        {
            logger.Debug("Applying max dop of \"{WarehouseMaxDop}\" to warehouse", _warehouseMaxDop.Value);
            // The command gets CancellationToken.None, not the job's token, so nothing here
            // cancels it. The catch filter below still lets any OperationCanceledException escape
            // instead of storing it.
            _warehouseCommandExecutor.ApplyMaxDop(_warehouseMaxDop.Value, CancellationToken.None);
        }
        catch (Exception ex) when (ex is not OperationCanceledException)
        {
            // Every other exception is kept in Exception, which makes IsInError true.
            logger.Debug(ex, "Application of max dop to warehouse failed for some reason");
            Exception = ex;
        }
    }
}
