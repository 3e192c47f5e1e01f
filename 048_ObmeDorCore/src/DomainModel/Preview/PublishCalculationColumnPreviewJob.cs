/*
 * Runs the preview of a single calculation column on a pipeline step, used for calculation
 * datatype detection. If the step is a history step, its history-table preview is published first.
 * Then the calculation column preview is published through the step-transforms publisher. Any
 * failure is logged and stored in Exception instead of being thrown, and IsInError reports it to
 * the base job.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Serilog;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.DomainModel.Preview;

public class PublishCalculationColumnPreviewJob : PipelineJob, IPreviewStepSqlExpressionJob
{
    private readonly IStepTransformsPublisher stepTransformsPublisher;
    private readonly IStep pipelineStep;
    private readonly ColumnId columnId;
    private readonly IPreviewContext previewContext;
    private readonly IWarehouseOperationContext warehouseOperationContext;
    private readonly IHistoryTablePublisher historyTablePublisher;

    public PublishCalculationColumnPreviewJob(IPipeline pipeline, IStepTransformsPublisher stepTransformsPublisher, IStep step, ColumnId columnId, IPreviewContext previewContext, IWarehouseOperationContext warehouseOperationContext, IHistoryTablePublisher historyTablePublisher)
        : base(pipeline)
    {
        this.stepTransformsPublisher = stepTransformsPublisher;
        pipelineStep = step;
        this.columnId = columnId;
        this.previewContext = previewContext;
        this.warehouseOperationContext = warehouseOperationContext;
        this.historyTablePublisher = historyTablePublisher;
    }

    public Exception? Exception { get; private set; }
    /// <summary>
    /// A new PreviewResult is built from the shared preview context on each read, so it reflects
    /// whatever the publishers and the loader recorded in that context.
    /// </summary>
    public PreviewResult PreviewResult => new(previewContext);
    public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Fail;
    protected override bool IsInError => Exception is not null;

    /// <summary>
    /// Runs synchronously and always returns a completed task. Errors are swallowed into Exception,
    /// so callers must check Exception or IsInError rather than rely on a faulted task.
    /// </summary>
    protected override Task PerformActionForPipeline(ILogger logger, CancellationToken cancellationToken)
    {
        try
        {
            // This must run before the calculation preview, so that the history-table preview for
            // a history step is published before the calculation column preview.
            PublishHistoryTablePreviewIfHistoryStep(previewContext, Pipeline, warehouseOperationContext.CommandExecutor, logger, cancellationToken);

            stepTransformsPublisher.PublishCalculationColumnPreview(previewContext, Pipeline, pipelineStep, warehouseOperationContext.CommandExecutor, columnId,logger, cancellationToken);
        }
        catch (WarehouseException wex)
        {
            // Warehouse errors are logged at information level under their own message, separately
            // from other failures.
            logger.Information(wex, "An error occurred in the warehouse whilst previewing step for calculation datatype detection");
            Exception = wex;
        }
        catch (Exception ex)
        {
            // Every other exception type is captured here too, so this job never rethrows.
            logger.Information(ex, "An unexpected error occurred whilst previewing step for calculation datatype detection");
            Exception = ex;
        }
        return Task.CompletedTask;
    }

    private void PublishHistoryTablePreviewIfHistoryStep(IPreviewContext context, IPipeline pipeline, IWarehouseCommandExecutor executor, ILogger logger, CancellationToken cancellationToken)
    {
        // Only the eighth handler of SwitchSpecific is given; it receives the step as its specific
        // history type and publishes that step's history-table preview into the same context and
        // executor.
        pipelineStep.SwitchSpecific(
            null, null, null, null, null, null, null,
            h =>
            {
                historyTablePublisher.PublishPreview(pipeline, h, executor, logger, context, cancellationToken);
            },
            null, null, null, null, null);
    }
}
