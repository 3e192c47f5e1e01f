/*
 * Publishes a processed step according to its kind, both for a full processing run and for a
 * preview. Most kinds go straight to the transforms publisher. History, REST and forecasting steps
 * first have their own result table published through the warehouse command executor, and only
 * then their transforms. Publish reaches the executor through the warehouse operation context and
 * forwards the load type and process options. PublishPreview works with a bare executor and a
 * preview context.
 */
using System.Threading;

using Serilog;


using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps.Forecasting;
using ObmeDor.Core.DomainModel.Pipelines.Steps.Rest;
using ObmeDor.Core.DomainModel.Pipelines.Steps.Rest.Publishing;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Warehouse;
using IRestResultTablePublisher = ObmeDor.Core.DomainModel.Pipelines.Steps.Rest.Publishing.IRestResultTablePublisher;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps;

public class StepPublisher : IStepPublisher {
    /// <summary>
    /// Handles the transform output of every step kind, in both methods.
    /// </summary>
    private readonly IStepTransformsPublisher transformsPublisher;
    /// <summary>
    /// Used only for history steps, ahead of their transforms.
    /// </summary>
    private readonly IHistoryTablePublisher historyTablePublisher;
    /// <summary>
    /// Used only for REST steps; the using alias points this name at the Rest.Publishing interface.
    /// </summary>
    private readonly IRestResultTablePublisher restTablePublisher;
    /// <summary>
    /// Used only for forecasting steps, in full runs and previews alike.
    /// </summary>
    private readonly IForecastingResultTablePublisher forecastingTablePublisher;

    public StepPublisher(IStepTransformsPublisher transformsPublisher, IHistoryTablePublisher historyTablePublisher,
        IRestResultTablePublisher restTablePublisher, IForecastingResultTablePublisher forecastingTablePublisher) {

        this.transformsPublisher = transformsPublisher;
        this.historyTablePublisher = historyTablePublisher;
        this.restTablePublisher = restTablePublisher;
        this.forecastingTablePublisher = forecastingTablePublisher;
    }

    /// <summary>
    /// The processing context and actualLoadType reach only the transforms publisher, while
    /// modelProcessOptions reaches only the three table publishers.
    /// </summary>
    public void Publish(IProcessingContext context, IPipeline pipeline, IStep step, IWarehouseOperationContext warehouseContext, ActualLoadType actualLoadType, ModelProcessOptions modelProcessOptions,
        ILogger logger, CancellationToken cancellationToken) {

        // Switch runs exactly one branch for the step's kind and returns nothing.
        step.Switch(
            initialMapping => this.transformsPublisher.Publish(context, pipeline, initialMapping, warehouseContext, actualLoadType, logger, cancellationToken),
            initialPassthrough => this.transformsPublisher.Publish(context, pipeline, initialPassthrough, warehouseContext, actualLoadType, logger, cancellationToken),
            mapping => this.transformsPublisher.Publish(context, pipeline, mapping, warehouseContext, actualLoadType, logger, cancellationToken),
            sql => this.transformsPublisher.Publish(context, pipeline, sql, warehouseContext, actualLoadType, logger, cancellationToken),
            union => this.transformsPublisher.Publish(context, pipeline, union, warehouseContext, actualLoadType, logger, cancellationToken),
            aggregate => this.transformsPublisher.Publish(context, pipeline, aggregate, warehouseContext, actualLoadType, logger, cancellationToken),
            unpivot => this.transformsPublisher.Publish(context, pipeline, unpivot, warehouseContext, actualLoadType, logger, cancellationToken),
            history => {
                // The history table is published first and gets only the command executor, not the
                // whole operation context; the step's transforms follow.
                this.historyTablePublisher.Publish(pipeline, history, warehouseContext.CommandExecutor, logger, modelProcessOptions, cancellationToken);
                this.transformsPublisher.Publish(context, pipeline, step, warehouseContext, actualLoadType, logger, cancellationToken);
            },
            commonOutputStep => this.transformsPublisher.Publish(context, pipeline, commonOutputStep, warehouseContext, actualLoadType, logger, cancellationToken),
            classification => this.transformsPublisher.Publish(context, pipeline, classification, warehouseContext, actualLoadType, logger, cancellationToken),
            rest => {
                // REST results are written to their table before the transforms are published, in
                // the same order as history.
                this.restTablePublisher.Publish(pipeline, rest, warehouseContext.CommandExecutor, modelProcessOptions, logger, cancellationToken);
                this.transformsPublisher.Publish(context, pipeline, rest, warehouseContext, actualLoadType, logger, cancellationToken);
            },
            forecasting => {
                // Forecasting follows the same order: the table first, then the transforms.
                this.forecastingTablePublisher.Publish(pipeline, forecasting, warehouseContext.CommandExecutor, modelProcessOptions, logger, cancellationToken);
                this.transformsPublisher.Publish(context, pipeline, forecasting, warehouseContext, actualLoadType, logger, cancellationToken);
            });
    }

    /// <summary>
    /// The preview path gets no load type or process options, and the command executor is passed in
    /// directly instead of being read from an operation context.
    /// </summary>
    public void PublishPreview(IPreviewContext context, IPipeline pipeline, IStep step, IWarehouseCommandExecutor executor,
        ILogger logger, CancellationToken cancellationToken) {

        // Same dispatch as Publish, but it calls the preview methods.
        step.Switch(
            initialMapping => this.transformsPublisher.PublishPreview(context, pipeline, initialMapping, executor, logger, cancellationToken),
            initialPassthrough => this.transformsPublisher.PublishPreview(context, pipeline, initialPassthrough, executor, logger, cancellationToken),
            mapping => this.transformsPublisher.PublishPreview(context, pipeline, mapping, executor, logger, cancellationToken),
            sql => this.transformsPublisher.PublishPreview(context, pipeline, sql, executor, logger, cancellationToken),
            union => this.transformsPublisher.PublishPreview(context, pipeline, union, executor, logger, cancellationToken),
            aggregate => this.transformsPublisher.PublishPreview(context, pipeline, aggregate, executor, logger, cancellationToken),
            unpivot => this.transformsPublisher.PublishPreview(context, pipeline, unpivot, executor, logger, cancellationToken),
            history => {
                // The history preview also receives the preview context, which the full-run
                // history call does not get.
                this.historyTablePublisher.PublishPreview(pipeline, history, executor, logger, context, cancellationToken);
                this.transformsPublisher.PublishPreview(context, pipeline, history, executor, logger, cancellationToken);
            },
            commonOutputStep => this.transformsPublisher.PublishPreview(context, pipeline, commonOutputStep, executor, logger, cancellationToken),
            classification => this.transformsPublisher.PublishPreview(context, pipeline, classification, executor, logger, cancellationToken),
            rest => {
                // The REST preview takes neither the context nor any process options.
                this.restTablePublisher.PublishPreview(pipeline, rest, executor, logger, cancellationToken);
                this.transformsPublisher.PublishPreview(context, pipeline, rest, executor, logger, cancellationToken);
            },
            forecasting => {
                // Forecasting calls the same Publish as a full run, with
                // ModelProcessOptions.Default because PublishPreview receives no options; the
                // transforms then go through the preview path.
                this.forecastingTablePublisher.Publish(pipeline, forecasting, executor, Processing.ModelProcessOptions.Default, logger, cancellationToken);
                this.transformsPublisher.PublishPreview(context, pipeline, forecasting, executor, logger, cancellationToken);
            });
    }
}
