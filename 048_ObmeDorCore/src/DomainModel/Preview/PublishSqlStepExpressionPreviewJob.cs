/*
 * Publishes the preview of a SQL step's expression into the shared preview context, using the
 * warehouse command executor of the operation context. Warehouse errors are logged with the step
 * name and kept in Exception, which drives IsInError. Other exception types are not caught here
 * and propagate out of PerformActionForPipeline. PreviewResult is rebuilt from the context on
 * every read.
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
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.DomainModel.Preview;

public class PublishSqlStepExpressionPreviewJob : PipelineJob, IPreviewStepSqlExpressionJob
{
    private readonly IStepTransformsPublisher stepTransformsPublisher;
    private readonly ISqlStep sqlStep;
    private readonly IPreviewContext previewContext;
    private readonly IWarehouseOperationContext warehouseOperationContext;

    public PublishSqlStepExpressionPreviewJob(IPipeline pipeline, IStepTransformsPublisher stepTransformsPublisher, ISqlStep step, IPreviewContext previewContext, IWarehouseOperationContext warehouseOperationContext) : base(pipeline)
    {
        this.stepTransformsPublisher = stepTransformsPublisher;
        sqlStep = step;
        this.previewContext = previewContext;
        this.warehouseOperationContext = warehouseOperationContext;
    }

    public Exception? Exception { get; private set; }
    public PreviewResult PreviewResult => new(previewContext);
    public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Fail;
    protected override bool IsInError => Exception is not null;

    /// <summary>
    /// Returns a completed task whether or not publishing succeeded; a caught failure is visible
    /// only through Exception.
    /// </summary>
    protected override Task PerformActionForPipeline(ILogger logger, CancellationToken cancellationToken)
    {
        try
        {
            stepTransformsPublisher.PublishSqlStepExpressionPreview(previewContext, Pipeline, sqlStep, warehouseOperationContext.CommandExecutor, logger, cancellationToken);
        }
        catch (WarehouseException wex)
        {
            logger.Information(wex, "An error occurred whilst previewing the SQL step: {Step}", sqlStep.Name);
            Exception = wex;
        }
        return Task.CompletedTask;
    }
}
