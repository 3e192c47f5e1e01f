/*
 * Publishes the staging tables for a pipeline that loads from a data source table, run as a
 * pipeline job. It builds a processing context for the pipeline, then passes that context to the
 * publisher with the process options, logger and token. The work runs synchronously and the method
 * returns a completed task. Exceptions that implement IExceptionToFailureContext are caught and
 * recorded in Exception and as one failure context attributed to the warehouse. Any other
 * exception propagates.
 */
using Serilog;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using GarmeFen.Core.BackgroundTasks;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.Exceptions;
using ObmeDor.Core.Jobs;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

public class AddAndRemoveCompositeStagingTablesJob : PipelineJob, IPublishLoaderJob
{
    public AddAndRemoveCompositeStagingTablesJob(IPipeline<IFromDataSourceTableLoader> pipeline,
                                                 IFromDataSourceTableLoaderPublisher fromDataSourceTableLoaderPublisher,
                                                 IProcessingContextFactory processingContextFactory,
                                                 ModelProcessOptions modelProcessOptions)
            : base(pipeline)
    {
        _pipeline = pipeline;
        _fromDataSourceTableLoaderPublisher = fromDataSourceTableLoaderPublisher;
        _processingContextFactory = processingContextFactory;
        _modelProcessOptions = modelProcessOptions;
    }

    protected override Task PerformActionForPipeline(ILogger logger, CancellationToken cancellationToken)
    {
        logger.Debug("Publishing staging table");
        var stopwatch = Stopwatch.StartNew();
        try
        {
            // The context is created on each run from the pipeline passed at construction, so it
            // reflects the pipeline as it is when the job executes.
            var processingContext = _processingContextFactory.CreateContextForPublish(_pipeline);
            _fromDataSourceTableLoaderPublisher.PublishAndIgnoreExisting(_pipeline, processingContext, _modelProcessOptions, 
                logger, cancellationToken);
            stopwatch.Stop();
            logger.Debug("Published staging table in {ElapsedTime}", stopwatch.Elapsed);
        }
        catch (Exception e) when (e is IExceptionToFailureContext failureException)
        {
            // Only failures that can describe their own context reach this block. They are logged
            // at Information level and swallowed, so the job reports failure through Exception and
            // FailureReasons instead of throwing.
            logger.Information(e, "An error occurred whilst publishing the staging table");
            Exception = e;
            _failureReason = failureException.GetContext(Pipeline, OriginOfFailure.Warehouse);
        }
        finally
        {
            // Runs on both paths, so the timer is halted even when the catch absorbed the
            // exception. Stopping again after the success-path Stop has no effect.
            stopwatch.Stop();
        }

        return Task.CompletedTask;
    }
    
    public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Fail;

    public Exception? Exception { get; private set; }

    /// <summary>
    /// Built from _failureReason, which only the catch block assigns.
    /// </summary>
    public override IEnumerable<ITaskFailureContext> FailureReasons => _failureReason.ToEnumerableOrEmpty();

    private readonly IPipeline<IFromDataSourceTableLoader> _pipeline;
    private readonly IFromDataSourceTableLoaderPublisher _fromDataSourceTableLoaderPublisher;
    private readonly IProcessingContextFactory _processingContextFactory;
    private readonly ModelProcessOptions _modelProcessOptions;
    private ITaskFailureContext? _failureReason;
}
