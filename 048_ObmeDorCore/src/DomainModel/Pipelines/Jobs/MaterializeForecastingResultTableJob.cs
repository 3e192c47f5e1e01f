/*
 * Materializes the result table of one forecasting step of a pipeline. It delegates to the
 * injected materializer, passing the model, the process timestamp and the warehouse command
 * executor. Warehouse failures and forecasting-API failures are caught into separate properties,
 * which IsInError combines; any other exception leaves the method. ErrorBehavior follows the
 * pipeline's error mode, and MaterializeInfo is created once per job and handed to the
 * materializer.
 */
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using Serilog;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Steps.Forecasting;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Warehouse;

using ObmeDor.Core.Jobs;
namespace ObmeDor.Core.DomainModel.Pipelines.Jobs;

public class MaterializeForecastingResultTableJob
    : PipelineJob, IMaterializeStepJob
{
    private readonly IForecastingStep step;
    private readonly IReadOnlyModel model;
    private readonly IHasProcessTimestamp hasProcessTimestamp;
    private readonly IForecastingResultTableMaterializer forecastingTableMaterializer;
    private readonly IWarehouseOperationContext operationContext;

    public MaterializeForecastingResultTableJob(
        IPipeline pipeline,
        IForecastingStep step,
        IReadOnlyModel model,
        IHasProcessTimestamp hasProcessTimestamp,
        IForecastingResultTableMaterializer forecastingTableMaterializer,
        IWarehouseOperationContext operationContext)
        : base(pipeline)
    {
        this.step = step;
        this.model = model;
        this.hasProcessTimestamp = hasProcessTimestamp;
        this.forecastingTableMaterializer = forecastingTableMaterializer;
        this.operationContext = operationContext;
        MaterializeInfo = new MaterializeInfo();
    }

    public override JobErrorBehavior ErrorBehavior
    {
        get
        {
            // Only PipelineErrorMode.Continue maps to Continue; every other mode fails the job.
            if (Pipeline.ErrorConfiguration.ErrorMode == PipelineErrorMode.Continue)
            {
                return JobErrorBehavior.Continue;
            }
            return JobErrorBehavior.Fail;
        }
    }

    public MaterializeInfo MaterializeInfo { get; }

    protected override async Task PerformActionForPipeline(ILogger logger, CancellationToken cancellationToken)
    {
        logger.Debug("Processing forecasting result table for {StepName}", step.Name);
        var stopwatch = Stopwatch.StartNew();
        try
        {
            // The process timestamp is read when the job runs, not when it is built.
            await forecastingTableMaterializer.Materialize(
                Pipeline,
                step,
                model,
                MaterializeInfo,
                hasProcessTimestamp.Get(),
                operationContext.CommandExecutor,
                logger,
                cancellationToken);
            // Elapsed time is logged only on success; the catches below log no duration.
            logger.Debug(
                "Forecasting result table for {StepName} processed in {ElapsedTime}",
                step.Name,
                stopwatch.Elapsed);
        }
        catch (WarehouseException ex)
        {
            logger.Warning(ex, "An error occurred while processing the forecasting result table");
            WarehouseException = ex;
        }
        catch (ForecastingApiException ex)
        {
            // Message and Details are added as structured log properties alongside the exception.
            logger.ForContext("Message", ex.Message)
                .ForContext("Details", ex.Details)
                .Warning(
                    ex,
                    "An error occured querying the forecasting API");
            ForecastingResponseException = ex;
        }
    }

    /// <summary>
    /// The explicit implementation gives IMaterializeStepJob callers the step as IStep, while the
    /// public Step below keeps the IForecastingStep type.
    /// </summary>
    IStep IMaterializeStepJob.Step => step;

    public IForecastingStep Step => step;

    public WarehouseException WarehouseException { get; private set; }

    public ForecastingApiException ForecastingResponseException { get; private set; }

    /// <summary>
    /// Either captured exception marks the job as failed. Both stay null after a run that throws
    /// neither.
    /// </summary>
    protected override bool IsInError =>
        WarehouseException != null ||
        ForecastingResponseException != null;
}
