/*
 * Assembles the composite jobs for previewing a SQL step expression or a calculation column. Both
 * methods build the same chain in the same way: a preview context with no source preview size, one
 * preview timestamp, a dependency bootstrapping job, a loader job, a job for the steps before the
 * selected one, the specific preview job, and a timestamp-initialising job. All are wrapped into a
 * PreviewPipelineStepSqlExpressionJob. The two methods differ only in the final preview job and in
 * how the step is obtained.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Preview;

using System.Collections.Immutable;

internal class PublishSqlStepExpressionPreviewJobFactory : IPublishSqlStepExpressionPreviewJobFactory
{
    private readonly IPreviewContextProviderFactory previewContextProviderFactory;
    private readonly IBootstrappingPreviewPipelinesJobFactory bootstrappingPreviewPipelinesJobFactory;
    private readonly IPreviewLoaderJobFactory previewLoaderJobFactory;
    private readonly IStepTransformsPublisher stepTransformsPublisher;
    private readonly IStepPublisher stepPublisher;
    private readonly IHistoryTablePublisher historyTablePublisher;
    private readonly ITableIdGeneratorFactory tableIdGeneratorFactory;

    public PublishSqlStepExpressionPreviewJobFactory(IPreviewContextProviderFactory previewContextProviderFactory, IBootstrappingPreviewPipelinesJobFactory bootstrappingPreviewPipelinesJobFactory, IPreviewLoaderJobFactory previewLoaderJobFactory, IStepTransformsPublisher stepTransformsPublisher, IStepPublisher stepPublisher, IHistoryTablePublisher historyTablePublisher, ITableIdGeneratorFactory tableIdGeneratorFactory)
    {
        this.previewContextProviderFactory = previewContextProviderFactory;
        this.bootstrappingPreviewPipelinesJobFactory = bootstrappingPreviewPipelinesJobFactory;
        this.previewLoaderJobFactory = previewLoaderJobFactory;
        this.stepTransformsPublisher = stepTransformsPublisher;
        this.stepPublisher = stepPublisher;
        this.historyTablePublisher = historyTablePublisher;
        this.tableIdGeneratorFactory = tableIdGeneratorFactory;
    }
    /// <summary>
    /// The step is passed in directly here, so its membership in the pipeline is not checked,
    /// unlike the calculation column path.
    /// </summary>
    public IPreviewPipelineStepSqlExpressionJob CreatePublishSqlStepExpressionPreviewJob(IPipeline pipeline, ISqlStep step, IWarehouseOperationContext warehouseOperationContext)
    {
        // SourcePreviewSize.None is used for the context provider; the same provider also goes to
        // the dependencies job, so dependency pipelines and this pipeline take contexts from one
        // provider.
        var contextProvider = previewContextProviderFactory.Create(SourcePreviewSize.None);
        var previewContext = contextProvider.GetPreviewContext(pipeline);
        // One timestamp instance is shared by the dependencies job and the initialize job, so both
        // see the same preview timestamp.
        var timestamp = new HasPreviewTimeStamp(warehouseOperationContext);
        var dependenciesJob = CreatePublishDependenciesJob(pipeline, step, contextProvider, timestamp);
        var loaderJob = previewLoaderJobFactory.CreateJob(pipeline, previewContext, warehouseOperationContext, useProcessedDataIfAvailable: false);
        var beforeSelectedStepJob = new PreviewBeforeSelectedStepJob(pipeline, stepPublisher, step, previewContext, warehouseOperationContext);
        var previewJob = new PublishSqlStepExpressionPreviewJob(pipeline, stepTransformsPublisher, step, previewContext, warehouseOperationContext);
        var tableIdGenerator = tableIdGeneratorFactory.CreateForPreview(warehouseOperationContext.CommandExecutor);
        var initializeTimestampJob = new InitializeWarehousePreviewTimestampJob(warehouseOperationContext, timestamp, tableIdGenerator);
        // Every job built above shares the same preview context and operation context, so their
        // results accumulate in one place.
        return new PreviewPipelineStepSqlExpressionJob(dependenciesJob, loaderJob, beforeSelectedStepJob, previewJob, initializeTimestampJob);
    }

    public IPreviewPipelineStepSqlExpressionJob CreatePublishCalculationColumnPreviewJob(IPipeline pipeline, Guid stepId, ColumnId columnId, IWarehouseOperationContext warehouseOperationContext)
    {
        // Resolving the step first means an unknown step id throws StepNotFoundException before
        // any job or context is created.
        var step = GetStep(pipeline, stepId);
        var contextProvider = previewContextProviderFactory.Create(SourcePreviewSize.None);
        var previewContext = contextProvider.GetPreviewContext(pipeline);
        var timestamp = new HasPreviewTimeStamp(warehouseOperationContext);
        var dependenciesJob = CreatePublishDependenciesJob(pipeline, step, contextProvider, timestamp);
        var loaderJob = previewLoaderJobFactory.CreateJob(pipeline, previewContext, warehouseOperationContext, useProcessedDataIfAvailable: false);
        var beforeSelectedStepJob = new PreviewBeforeSelectedStepJob(pipeline, stepPublisher, step, previewContext, warehouseOperationContext);
        var previewJob = new PublishCalculationColumnPreviewJob(pipeline, stepTransformsPublisher, step, columnId, previewContext, warehouseOperationContext, historyTablePublisher);
        var tableIdGenerator = tableIdGeneratorFactory.CreateForPreview(warehouseOperationContext.CommandExecutor);
        var initializeTimestampJob = new InitializeWarehousePreviewTimestampJob(warehouseOperationContext, timestamp, tableIdGenerator);
        return new PreviewPipelineStepSqlExpressionJob(dependenciesJob, loaderJob, beforeSelectedStepJob, previewJob, initializeTimestampJob);
    }

    private IBootstrappingPreviewPipelinesJob CreatePublishDependenciesJob(IPipeline pipeline, IStep step, IPreviewContextProvider contextProvider, IHasPreviewTimeStamp timestamp)
    {
        // Dependencies are the loader's dependency pipelines followed by those of every step up to
        // and including the selected one; duplicates are not removed.
        var dependencies = pipeline.Loader.Dependencies.Concat(GetStepDependencies(pipeline, step));
        return bootstrappingPreviewPipelinesJobFactory.CreateJob(dependencies.ToList(), pipeline.DataScriptDependencies, contextProvider, timestamp, useProcessedDataIfAvailable: false);
    }

    
    private static IStep GetStep(IPipeline pipeline, Guid stepId)
    {
        // Checks membership before using the indexer, so an unknown id, or a pipeline with no
        // steps, gives StepNotFoundException.
        if (pipeline.Steps.All(s => s.Id != stepId))
            throw new StepNotFoundException();
        return pipeline[stepId];
    }

    /// <summary>
    /// For steps A, B, C with B selected, Before yields A, Append adds B, and the dependencies of A
    /// and B are flattened; C's are excluded.
    /// </summary>
    private static IEnumerable<IPipeline> GetStepDependencies(IPipeline pipeline, IStep step) => pipeline.Steps.Before(step).Append(step).SelectMany(s => s.Dependencies);
}
