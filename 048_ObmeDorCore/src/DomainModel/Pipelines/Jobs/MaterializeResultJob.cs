/*
 * Run one MaterializeResult call on the pipeline worker for a single pipeline. A
 * WarehouseException is caught and stored rather than thrown, and IsInError then reports the
 * failure to the job framework.
 */
using System.Threading;
using System.Threading.Tasks;
using Serilog;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.DomainModel.Pipelines.Jobs;

/// <summary>
/// Materializes a pipeline's result table through the pipeline worker, as ProcessWarehouseJobFactory
/// builds it; a warehouse failure is kept on the job (068 shows it) and the pipeline's error mode decides
/// whether the run goes on, like the step materialize jobs.
/// </summary>
public class MaterializeResultJob : PipelineJob, IMaterializeResultJob
{
    private readonly IPipelineWorker _pipelineWorker;
    private readonly IPipelineEnforcesUniquenessJudge _pipelineEnforcesUniquenessJudge;
    /// <summary>
    /// Supplies the ModelProcessOptions handed to the worker.
    /// </summary>
    private readonly IReadOnlyModel _model;

    public MaterializeResultJob(IPipeline pipeline, IPipelineWorker pipelineWorker,
        IPipelineEnforcesUniquenessJudge pipelineEnforcesUniquenessJudge, IReadOnlyModel model)
        : base(pipeline)
    {
        _pipelineWorker = pipelineWorker;
        _pipelineEnforcesUniquenessJudge = pipelineEnforcesUniquenessJudge;
        _model = model;
    }

    /// <summary>
    /// Any error mode other than Continue makes a failure stop the run.
    /// </summary>
    public override JobErrorBehavior ErrorBehavior =>
        Pipeline.ErrorConfiguration.ErrorMode == PipelineErrorMode.Continue ? JobErrorBehavior.Continue : JobErrorBehavior.Fail;

    /// <summary>
    /// Made once per job and handed to the worker on every run.
    /// </summary>
    public MaterializeResultInfo MaterializeInfo { get; } = new MaterializeResultInfo();

    public WarehouseException WarehouseException { get; private set; }

    /// <summary>
    /// True only after a WarehouseException has been caught; other exception types are not caught
    /// and propagate out of PerformActionForPipeline.
    /// </summary>
    protected override bool IsInError => WarehouseException != null;

    protected override Task PerformActionForPipeline(ILogger logger, CancellationToken cancellationToken)
    {
        logger.Debug("Materializing result for Pipeline {PipelineName:l}", Pipeline.Name.Display);
        // Timed only for the success log line.
        var stopwatch = System.Diagnostics.Stopwatch.StartNew();
        try
        {
            _pipelineWorker.MaterializeResult(Pipeline, MaterializeInfo, logger, _model.ModelProcessOptions, cancellationToken);
            logger.Debug("Materialized result for Pipeline {PipelineName:l} in {ElapsedTime}", Pipeline.Name.Display, stopwatch.Elapsed);
        }
        catch (WarehouseException exception)
        {
            logger.Warning(exception, "An error occurred whilst materializing the result table");
            WarehouseException = exception;
        }

        // The work has already finished synchronously, so the returned task is complete;
        // cancellation reaches the work only through the token given to the worker.
        return Task.CompletedTask;
    }
}
