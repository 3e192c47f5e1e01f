/*
 * A base class for jobs that publish a pipeline's steps into a preview one at a time, with each
 * subclass choosing the steps. After each step is published, PreviewResult is rebuilt from the
 * shared preview context. The loop stops at the first WarehouseException and records the failing
 * step and the exception.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Serilog;
using GarmeFen.Core.Localization;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.DomainModel.Preview;

internal abstract class PreviewStepsJob : PipelineJob, IPreviewStepsJob
{
    private IStepPublisher           stepPublisher;
    private IPreviewContext          previewContext;
    private IWarehouseOperationContext warehouseOperationContext;

    /// <summary>
    /// Supplied by subclasses, for example every step or only those before a selected step.
    /// </summary>
    protected abstract IEnumerable<IStep> Steps { get; }

    protected PreviewStepsJob(IPipeline pipeline, IStepPublisher stepPublisher, IPreviewContext previewContext, IWarehouseOperationContext warehouseOperationContext)
        : base(pipeline)
    {
        this.stepPublisher             = stepPublisher;
        this.previewContext            = previewContext;
        this.warehouseOperationContext = warehouseOperationContext;
    }

    public IStep?                       StepWithError         { get; private set; }
    public WarehouseException?                      Exception             { get; private set; }
    public PreviewResult?               PreviewResult         { get; private set; }

    public override JobErrorBehavior    ErrorBehavior              => JobErrorBehavior.Fail;
    protected override bool             IsInError {
        get => Exception != null;
    }

    /// <summary>
    /// The work runs synchronously and returns a completed task. With steps S1, S2 and S3, if S2
    /// throws then PreviewResult holds the state after S1, StepWithError is S2 and S3 never runs.
    /// With no steps, nothing is set and IsInError stays false.
    /// </summary>
    protected override Task PerformActionForPipeline(ILogger logger, CancellationToken cancellationToken)
    {
        foreach (var step in Steps)
        {
            try
            {
                stepPublisher.PublishPreview(previewContext, Pipeline, step, warehouseOperationContext.CommandExecutor, logger, cancellationToken);

                // Rebuilt after every successful step, so it always describes the last step that
                // was published.
                PreviewResult = new PreviewResult(previewContext);
            }
            catch (WarehouseException ex)
            {
                logger.Information(ex, "An error occurred whilst previewing the step {Step} for pipeline: {Pipeline}", step.Name, Pipeline.Name.Display);

                StepWithError = step;
                Exception = ex;
                // Stops at the first failure, because later steps would build on a preview that
                // failed.
                break;
            }
        }

        return Task.CompletedTask;
    }
}
