/*
 * Materializes the result table of one REST step of a pipeline through the injected materializer,
 * using the warehouse command executor from the operation context. Warehouse failures and
 * non-successful REST responses are caught into separate properties that IsInError combines; other
 * exceptions propagate. As in the forecasting job, ErrorBehavior follows the pipeline's error
 * mode. MaterializeInfo is created once in the constructor and passed to the materializer.
 */
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using Serilog;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Steps.Rest;
using ObmeDor.Core.DomainModel.Pipelines.Steps.Rest.Client;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Warehouse;

using ObmeDor.Core.Jobs;
namespace ObmeDor.Core.DomainModel.Pipelines.Jobs;

public class MaterializeRestResultTableJob
    : PipelineJob, IMaterializeStepJob
{
    private readonly IRestStep step;
    private readonly IRestResultTableMaterializer resultTableMaterializer;
    private readonly IWarehouseOperationContext operationContext;

    public MaterializeRestResultTableJob(
        IPipeline pipeline,
        IRestStep step,
        IRestResultTableMaterializer resultTableMaterializer,
        IWarehouseOperationContext operationContext)
        : base(pipeline)
    {
        this.step = step;
        this.resultTableMaterializer = resultTableMaterializer;
        this.operationContext = operationContext;
        MaterializeInfo = new MaterializeInfo();
    }

    public override JobErrorBehavior ErrorBehavior
    {
        get
        {
            // Continue only for PipelineErrorMode.Continue; any other mode means Fail.
            if (Pipeline.ErrorConfiguration.ErrorMode == PipelineErrorMode.Continue)
            {
                return JobErrorBehavior.Continue;
            }
            return JobErrorBehavior.Fail;
        }
    }

    public MaterializeInfo MaterializeInfo { get; }

    protected override Task PerformActionForPipeline(ILogger logger, CancellationToken cancellationToken)
    {
        logger.Debug("Processing rest result table for {StepName}", step.Name);
        var stopwatch = Stopwatch.StartNew();
        try
        {
            resultTableMaterializer.Materialize(
                Pipeline,
                step,
                MaterializeInfo,
                operationContext.CommandExecutor,
                logger,
                cancellationToken);
            logger.Debug(
                "Rest result table for {StepName} processed in {ElapsedTime}",
                step.Name,
                stopwatch.Elapsed);
        }
        catch (WarehouseException ex)
        {
            logger.Warning(ex, "An error occurred while processing the rest result table");
            WarehouseException = ex;
        }
        catch (RestResponseException ex)
        {
            // The response status code is attached as a structured log property.
            logger.ForContext("StatusCode", ex.StatusCode)
                .Warning(
                    ex,
                    "A non-successful response was returned from the rest endpoint");
            RestResponseException = ex;
        }

        // No await occurs in this method, so it returns an already-completed task.
        return Task.CompletedTask;
    }

    /// <summary>
    /// IMaterializeStepJob sees the step as IStep, while the public Step keeps the IRestStep type.
    /// </summary>
    IStep IMaterializeStepJob.Step => step;

    public IRestStep Step => step;

    public WarehouseException WarehouseException { get; private set; }

    public RestResponseException RestResponseException { get; private set; }

    /// <summary>
    /// Set by either catch above; a run that throws neither leaves the job out of error.
    /// </summary>
    protected override bool IsInError =>
        WarehouseException != null ||
        RestResponseException != null;
}
