/*
 * Previews a pipeline loader's source data after validating the pipeline against a preview rule
 * set. The full preview first runs a bootstrapping job over the loader's dependency pipelines and
 * the pipeline's data-script dependencies. It then passes the pipelines whose finalized preview is
 * a sample to the inner loader previewer. The single-table preview validates against a
 * table-specific rule set and skips the job, passing an empty pipeline list. Rule errors raise
 * ValidationException, and a job ending in error raises PreviewException with errors built from
 * the job.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Serilog;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Preview;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.Source;
using VirtualTableId = Pelvazo.DataSource.Api.Common.Schema.VirtualTableId;

namespace ObmeDor.Core.DomainModel.Processing
{
    internal class DependencyUpdatingLoaderSourcePreviewer : IDependencyUpdatingLoaderSourcePreviewer
    {
        private readonly IPipeline _pipeline;
        private readonly ILoaderSourcePreviewer _loaderSourcePreviewer;
        private readonly IBootstrappingPreviewPipelinesJobFactory _bootstrappingPreviewPipelinesJobFactory;
        private readonly IPipelinePreviewValidationFactory _pipelinePreviewValidationFactory;
        private readonly IPipelinePreviewErrorGenerator _pipelinePreviewErrorGenerator;
        private readonly IPreviewContextProviderFactory _previewContextProviderFactory;
        private readonly IWarehouseOperationContext _warehouseOperationContext;
        private readonly IValidator _validator;

        public DependencyUpdatingLoaderSourcePreviewer(IPipeline pipeline,
                                                       ILoaderSourcePreviewer loaderSourcePreviewer,
                                                       IBootstrappingPreviewPipelinesJobFactory bootstrappingPreviewPipelinesJobFactory,
                                                       IPipelinePreviewValidationFactory pipelinePreviewValidationFactory,
                                                       IPipelinePreviewErrorGenerator pipelinePreviewErrorGenerator,
                                                       IPreviewContextProviderFactory previewContextProviderFactory,
                                                       IWarehouseOperationContext warehouseOperationContext,
                                                       IValidator validator)
        {
            _pipeline = pipeline;
            _loaderSourcePreviewer = loaderSourcePreviewer;
            _bootstrappingPreviewPipelinesJobFactory = bootstrappingPreviewPipelinesJobFactory;
            _pipelinePreviewValidationFactory = pipelinePreviewValidationFactory;
            _pipelinePreviewErrorGenerator = pipelinePreviewErrorGenerator;
            _previewContextProviderFactory = previewContextProviderFactory;
            _warehouseOperationContext = warehouseOperationContext;
            _validator = validator;
        }

        /// <summary>
        /// Validation runs first and throws on error, so an invalid pipeline never starts the
        /// dependency job. Awaits use ConfigureAwait(false), so continuations do not resume on the
        /// caller's context.
        /// </summary>
        public async Task<SampledDataTable> Preview(SourcePreviewSize previewSize,
                                                    bool useProcessedDataIfAvailable,
                                                    CancellationToken cancellationToken)
        {
            Validate(_pipelinePreviewValidationFactory.CreateRuleSetForLoaderPreview(_pipeline), cancellationToken);
            var sampledDependencies = await UpdateDependencies(previewSize, useProcessedDataIfAvailable, cancellationToken).ConfigureAwait(false);
            return await _loaderSourcePreviewer.Preview(previewSize, useProcessedDataIfAvailable, sampledDependencies, cancellationToken).ConfigureAwait(false);
        }

        public async Task<SampledDataTable> PreviewSpecificTable(SourcePreviewSize previewSize,
                                                                 IDataSourceReference dataSource,
                                                                 VirtualTableId tableId,
                                                                 CancellationToken cancellationToken)
        {
            // Unlike Preview, no dependency job runs here, so the inner previewer gets no sampled
            // dependency pipelines.
            Validate(_pipelinePreviewValidationFactory.CreateRuleSetForLoaderSpecificTablePreview(_pipeline, dataSource, tableId), cancellationToken);
            return await _loaderSourcePreviewer.PreviewSpecificTable(previewSize, System.Array.Empty<IPipeline>(), dataSource, tableId, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Only entries returned by Errors() make this fail. The thrown ValidationException carries
        /// none of their details.
        /// </summary>
        private void Validate(IRuleSet ruleSet, CancellationToken cancellationToken)
        {
            var errors = _validator.Validate(ruleSet, cancellationToken);
            if (errors.Errors().Any())
            {
                throw new ValidationException();
            }
        }

        /// <summary>
        /// ToList evaluates the lazy sample filter once, against the already completed job.
        /// </summary>
        private async Task<List<IPipeline>> UpdateDependencies(SourcePreviewSize previewSize,
                                                               bool useProcessedDataIfAvailable,
                                                               CancellationToken cancellationToken)
        {
            var completedJob = await PreviewLoaderDependencies(previewSize, useProcessedDataIfAvailable, cancellationToken).ConfigureAwait(false);
            return GetSampledPipelines(completedJob).ToList();
        }

        /// <summary>
        /// Builds the job with a preview context sized by previewSize and a timestamp source tied
        /// to the warehouse operation context. It runs the job to completion and throws if the
        /// result is Error. Any other result returns the inner previews job for sample filtering.
        /// </summary>
        private async Task<IPreviewPipelinesJob> PreviewLoaderDependencies(SourcePreviewSize previewSize,
                                                                           bool useProcessedDataIfAvailable,
                                                                           CancellationToken cancellationToken)
        {
            var previewContextProvider = _previewContextProviderFactory.Create(previewSize);
            var previewTimestampTimestampFactory = new HasPreviewTimeStamp(_warehouseOperationContext);
            var job = _bootstrappingPreviewPipelinesJobFactory.CreateJob(_pipeline.Loader.Dependencies.ToList(),
                                                                         _pipeline.DataScriptDependencies,
                                                                         previewContextProvider,
                                                                         previewTimestampTimestampFactory,
                                                                         useProcessedDataIfAvailable);
            // Logs through the static Serilog logger rather than an injected one.
            await job.RunAsync(Log.Logger, cancellationToken).ConfigureAwait(false);
            if (job.Result == JobResult.Error)
            {
                throw new PreviewException(CreatePreviewErrors(job));
            }

            return job.PreviewPipelinesJob;
        }

        /// <summary>
        /// Lazy query: groups whose finalized preview result is not a sample are left out, so their
        /// pipelines are not passed on as sampled dependencies.
        /// </summary>
        private static IEnumerable<IPipeline> GetSampledPipelines(IPreviewPipelinesJob job)
        {
            return job.PreviewPipelineJobGroups
                      .Where(g => g.FinalizePreviewJob.PreviewResult.IsSample)
                      .Select(g => g.Pipeline);
        }

        /// <summary>
        /// A job-level exception takes precedence, and its message alone becomes the error.
        /// Otherwise errors are generated per pipeline group and per script job and kept as two
        /// separate lists.
        /// </summary>
        private PreviewErrors CreatePreviewErrors(IBootstrappingPreviewPipelinesJob completedJob)
        {
            if (completedJob.Exception is { } exception)
            {
                return new PreviewErrors(exception.Message);
            }

            var pipelineErrors = _pipelinePreviewErrorGenerator.CreatePipelinePreviewErrors(completedJob.PreviewPipelinesJob.PreviewPipelineJobGroups).ToList();
            var scriptErrors = _pipelinePreviewErrorGenerator.CreateScriptPreviewErrors(completedJob.PreviewPipelinesJob.ProcessScriptJobs).ToList();
            return new PreviewErrors(pipelineErrors, scriptErrors);
        }
    }
}
