/*
 * Materializes a pipeline's history table for one history step. It also provides Match, which
 * dispatches a step-materialization job to one of three handlers by its concrete job type. The
 * history job asks the history-table materializer to do the work through the operation context's
 * command executor. It times the call and logs the duration on success. A WarehouseException is
 * stored rather than thrown, so the job reports itself in error and the pipeline's error mode
 * decides whether the run stops.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Serilog;
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.DomainModel.Pipelines.Jobs;

public static class MaterializeStepJobExtensions
{
    public static T Match<T>(
        this IMaterializeStepJob job,
        [InstantHandle] Func<MaterializeHistoryTableJob, T> history,
        [InstantHandle] Func<MaterializeRestResultTableJob, T> rest,
        [InstantHandle] Func<MaterializeForecastingResultTableJob, T> forecasting)
    {
        // Matching is by runtime type, so any IMaterializeStepJob other than the three listed
        // types throws ArgumentOutOfRangeException.
        return job switch
               {
                   MaterializeHistoryTableJob h => history(h),
                   MaterializeRestResultTableJob r => rest(r),
                   MaterializeForecastingResultTableJob f => forecasting(f),
                   _ => throw new ArgumentOutOfRangeException(nameof(job), job, null)
               };
    }
}

public class MaterializeHistoryTableJob : PipelineJob, IMaterializeStepJob
{
    private readonly IHistoryStep step;
    private readonly IHistoryTableMaterializer historyTableMaterializer;
    private readonly IWarehouseOperationContext operationContext;

    public MaterializeHistoryTableJob(
        IPipeline pipeline,
        IHistoryStep step,
        IHistoryTableMaterializer historyTableMaterializer,
        IWarehouseOperationContext operationContext)
        : base(pipeline)
    {
        this.step = step;
        this.historyTableMaterializer = historyTableMaterializer;
        this.operationContext = operationContext;
    }

    public override JobErrorBehavior ErrorBehavior
    {
        get
        {
            // Same rule as the other pipeline jobs: only PipelineErrorMode.Continue lets the run
            // carry on after this job fails.
            if (Pipeline.ErrorConfiguration.ErrorMode != PipelineErrorMode.Continue)
            {
                return JobErrorBehavior.Fail;
            }

            return JobErrorBehavior.Continue;
        }
    }

    protected override Task PerformActionForPipeline(ILogger logger, CancellationToken cancellationToken)
    {
        logger.Debug("Processing History Table for {StepName}", step.Name);

        var stopwatch = System.Diagnostics.Stopwatch.StartNew();

        try
        {
            historyTableMaterializer.Materialize(Pipeline, step, operationContext.CommandExecutor, logger, cancellationToken);

            // The elapsed time is logged only when materialization completes without a
            // WarehouseException.
            logger.Debug("History table for {StepName} processed in {ElapsedTime}", step.Name, stopwatch.Elapsed);
        }
        catch (WarehouseException exception)
        {
            logger.Warning(exception, "An error occurred whilst processing the history table");
            // Other exception types are not caught and propagate out of the job.
            WarehouseException = exception;
        }

        return Task.CompletedTask;
    }

    /// <summary>
    /// Exposed as IStep so the parallel definition can compare it against the pipeline's earlier
    /// steps.
    /// </summary>
    public IStep Step => step;

    public WarehouseException? WarehouseException { get; private set; }

    protected override bool IsInError => WarehouseException != null;
}
