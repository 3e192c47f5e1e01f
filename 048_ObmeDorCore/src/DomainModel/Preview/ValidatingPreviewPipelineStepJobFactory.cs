/*
 * Creates a validating preview job for one step of one pipeline. It pairs a validation job built
 * over a PipelineStepPreviewRuleSet with a PreviewPipelineStepJob. Both halves receive the same
 * ExtraPreviewDependencies. Within the preview half, one timestamp holder and one preview context
 * provider, sized by the requested source preview size, serve all sub-jobs. Dependency
 * bootstrapping covers the loader's dependencies, those of every step up to and including the
 * selected one, and the extra dependencies, with duplicates removed.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Validation.Model;
using ObmeDor.Core.DomainModel.Validation.Pipeline;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Preview
{
    public class ValidatingPreviewPipelineStepJobFactory :
        IValidatingPreviewPipelineStepJobFactory
    {
        private readonly IReadOnlyModel _model;
        private readonly IWarehouseOperationContext _warehouseOperationContext;
        private readonly IPipelinePreviewRuleSet _pipelinePreviewRuleSet;
        private readonly PreviewDependenciesRuleSet _previewDependenciesRuleSet;
        private readonly IStepPublisher _stepPublisher;
        private readonly IWarehouseUsageRuleSet _warehouseUsageRuleSet;
        private readonly IPreviewLoaderJobFactory _previewLoaderJobFactory;
        private readonly IBootstrappingPreviewPipelinesJobFactory _bootstrappingPreviewPipelinesJobFactory;
        private readonly IPreviewContextProviderFactory _previewContextProviderFactory;
        private readonly IPipelinePreviewDependenciesProvider _pipelinePreviewDependenciesProvider;
        private readonly IWarehouseDataOperationsDependenciesWithDataScriptsModifyingRootPipelinesProvider _warehouseDataOperationsDependenciesProvider;
        private readonly ValidationJobFactory _validationJobFactory;
        private readonly ITableIdGeneratorFactory _tableIdGeneratorFactory;

        public ValidatingPreviewPipelineStepJobFactory(IReadOnlyModel model,
            IWarehouseOperationContext warehouseOperationContext,
            IPipelinePreviewRuleSet pipelinePreviewRuleSet,
            PreviewDependenciesRuleSet previewDependenciesRuleSet,
            IStepPublisher stepPublisher,
            IWarehouseUsageRuleSet warehouseUsageRuleSet,
            IPreviewLoaderJobFactory previewLoaderJobFactory,
            IBootstrappingPreviewPipelinesJobFactory bootstrappingPreviewPipelinesJobFactory,
            IPreviewContextProviderFactory previewContextProviderFactory,
            IPipelinePreviewDependenciesProvider pipelinePreviewDependenciesProvider,
            IWarehouseDataOperationsDependenciesWithDataScriptsModifyingRootPipelinesProvider
                warehouseDataOperationsDependenciesWithDataScriptsModifyingRootPipelinesProvider,
            ValidationJobFactory validationJobFactory,
            ITableIdGeneratorFactory tableIdGeneratorFactory)
        {
            _model = model;
            _warehouseOperationContext = warehouseOperationContext;
            _pipelinePreviewRuleSet = pipelinePreviewRuleSet;
            _previewDependenciesRuleSet = previewDependenciesRuleSet;
            _stepPublisher = stepPublisher;
            _warehouseUsageRuleSet = warehouseUsageRuleSet;
            _previewLoaderJobFactory = previewLoaderJobFactory;
            _bootstrappingPreviewPipelinesJobFactory = bootstrappingPreviewPipelinesJobFactory;
            _previewContextProviderFactory = previewContextProviderFactory;
            _pipelinePreviewDependenciesProvider = pipelinePreviewDependenciesProvider;
            _warehouseDataOperationsDependenciesProvider = warehouseDataOperationsDependenciesWithDataScriptsModifyingRootPipelinesProvider;
            _validationJobFactory = validationJobFactory;
            _tableIdGeneratorFactory = tableIdGeneratorFactory;
        }

        /// <summary>
        /// The extra dependencies pass through ResolveValid once and are copied into a list, so the
        /// validation and preview halves see the same set.
        /// </summary>
        public IValidatingPreviewJob<IPipelineStepPreviewRuleSet, IPreviewPipelineStepJob>
            CreateJob(IPipeline pipeline,
                IStep step, SourcePreviewSize sourcePreviewSize, bool useProcessedDataIfAvailable,
                IReadOnlyList<IPipelineReference> extraDependencies)
        {
            // One timestamp holder is created per call. The same instance goes to both the
            // timestamp initialization job and the bootstrapping job.
            var hasPreviewTimeStamp = new HasPreviewTimeStamp(_warehouseOperationContext);
            var extraPreviewDependencies =
                new ExtraPreviewDependencies(extraDependencies.ResolveValid().ToList());
            // A single provider per call supplies the preview context for the bootstrapping job,
            // the loader and the until-step job.
            var previewContextProvider = _previewContextProviderFactory.Create(sourcePreviewSize);

            return new ValidatingPreviewJob<IPipelineStepPreviewRuleSet, IPreviewPipelineStepJob>(
                CreateValidationJob(pipeline, step, extraPreviewDependencies),
                CreatePreviewJob(pipeline, step, previewContextProvider, useProcessedDataIfAvailable,
                    extraPreviewDependencies,
                    hasPreviewTimeStamp));
        }

        private IValidationJob<IPipelineStepPreviewRuleSet> CreateValidationJob(IPipeline pipeline,
            IStep step, ExtraPreviewDependencies extraPreviewDependencies)
        {
            // The rule set receives the model, the pipeline, the selected step, the extra
            // dependencies, and the injected rule sets and dependency providers.
            return _validationJobFactory.CreateValidationJob(new PipelineStepPreviewRuleSet(_model, pipeline, step,
                extraPreviewDependencies, _pipelinePreviewRuleSet, _previewDependenciesRuleSet, _warehouseUsageRuleSet,
                _pipelinePreviewDependenciesProvider, _warehouseDataOperationsDependenciesProvider));
        }

        private IPreviewPipelineStepJob CreatePreviewJob(IPipeline pipeline, IStep step,
            IPreviewContextProvider previewContextProvider, bool useProcessedDataIfAvailable,
            ExtraPreviewDependencies extraPreviewDependencies, IHasPreviewTimeStamp previewTimestamp)
        {
            // Preview table ids are generated against the context's command executor. The
            // generator goes only to the timestamp initialization job.
            var tableIdGenerator = _tableIdGeneratorFactory.CreateForPreview(_warehouseOperationContext.CommandExecutor);
            var initializeWarehousePreviewTimestampJob = new InitializeWarehousePreviewTimestampJob(_warehouseOperationContext,
                previewTimestamp, tableIdGenerator);
            // Arguments follow the PreviewPipelineStepJob constructor: bootstrapping, loader,
            // until-step, then the timestamp job. The timestamp job is nevertheless the first
            // child that job yields. The loader and the until-step job each ask the provider for
            // this pipeline's context.
            return new PreviewPipelineStepJob(
                CreateBootstrappingPreviewPipelinesJob(pipeline, step, extraPreviewDependencies,
                    previewContextProvider, previewTimestamp, useProcessedDataIfAvailable),
                _previewLoaderJobFactory.CreateJob(pipeline,
                    previewContextProvider.GetPreviewContext(pipeline), _warehouseOperationContext, useProcessedDataIfAvailable),
                new PreviewUntilStepJob(pipeline, _stepPublisher, step,
                    previewContextProvider.GetPreviewContext(pipeline), _warehouseOperationContext),
                initializeWarehousePreviewTimestampJob);
        }

        private IBootstrappingPreviewPipelinesJob CreateBootstrappingPreviewPipelinesJob(IPipeline pipeline,
            IStep step, ExtraPreviewDependencies extraPreviewDependencies,
            IPreviewContextProvider previewContextProvider,
            IHasPreviewTimeStamp previewTimeStamp, bool useProcessedDataIfAvailable)
        {
            // For example, the loader depends on P1, step A on P2, selected step B on P1 and P3,
            // and the extras add P4. That gives P1, P2, P1, P3, P4, and Distinct keeps P1, P2, P3,
            // P4 in first-seen order by default equality. The pipeline's data script dependencies
            // are passed separately.
            return _bootstrappingPreviewPipelinesJobFactory.CreateJob(GetDependencies(pipeline, step).Concat(extraPreviewDependencies).Distinct()
                    .ToList(), pipeline.DataScriptDependencies,
                previewContextProvider,
                previewTimeStamp, useProcessedDataIfAvailable);
        }

        /// <summary>
        /// Loader dependencies come first, followed by the dependencies of each included step.
        /// </summary>
        private static IEnumerable<IPipeline> GetDependencies(IPipeline pipeline, IStep step)
        {
            return pipeline.Loader.Dependencies.Concat(GetStepDependencies(pipeline, step));
        }

        private static IEnumerable<IPipeline> GetStepDependencies(IPipeline pipeline, IStep step)
        {
            // Steps after the selected one contribute nothing, which matches the step list that
            // PreviewUntilStepJob runs.
            return pipeline.Steps.Before(step).Append(step).SelectMany(s => s.Dependencies);
        }
    }
}
