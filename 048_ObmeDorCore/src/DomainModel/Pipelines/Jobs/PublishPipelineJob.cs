/*
 * Runs one pipeline's publish synchronously through the pipeline worker with the model's process
 * options. A WarehouseException becomes a warning log and a stored exception that puts the job in
 * error, while any other exception escapes the method.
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
/// Publishes one pipeline (loaders, steps, finalizer) through the pipeline worker, as
/// MaterializeResultJob materializes one; a warehouse failure is kept on the job (068 shows it).
/// </summary>
public class PublishPipelineJob : PipelineJob, IPublishPipelineJob
{
    private readonly IPipelineWorker _pipelineWorker;
    private readonly IReadOnlyModel _model;

    public PublishPipelineJob(IPipeline pipeline, IPipelineWorker pipelineWorker, IReadOnlyModel model)
        : base(pipeline)
    {
        _pipelineWorker = pipelineWorker;
        _model = model;
    }

    public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Fail;

    /// <summary>
    /// Stays null unless the catch below runs; being non-null is exactly what IsInError reports.
    /// </summary>
    public WarehouseException WarehouseException { get; private set; }

    protected override bool IsInError => WarehouseException != null;

    protected override Task PerformActionForPipeline(ILogger logger, CancellationToken cancellationToken)
    {
        logger.Debug("Publishing Pipeline {PipelineName:l}", Pipeline.Name.Display);
        try
        {
            _pipelineWorker.Publish(Pipeline, logger, _model.ModelProcessOptions, cancellationToken);
        }
        catch (WarehouseException exception)
        {
            logger.Warning(exception, "An error occurred whilst publishing the pipeline");
            WarehouseException = exception;
        }

        // The work is finished before this return, so the task is already complete.
        return Task.CompletedTask;
    }
}
