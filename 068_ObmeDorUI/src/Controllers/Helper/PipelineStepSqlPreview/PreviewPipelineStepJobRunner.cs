/*
 * Runs a validating preview job for one pipeline step and turns any failure into an exception, so
 * callers receive the preview job only when both validation and preview succeeded. The factory
 * creates the combined job, and RunJob awaits it with the global Serilog logger, checks
 * cancellation, then inspects the outcome. HandleFailedJob always throws, choosing between a
 * validation error and a preview error.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Serilog;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Preview;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.Core.DomainModel.Validation.Pipeline;
using ObmeDor.Core.Jobs;

namespace ObmeDor.UI.Controllers.Helper.PipelineStepSqlPreview
{
    public class PreviewPipelineStepJobRunner : IPreviewPipelineStepJobRunner
    {
        private readonly IValidatingPreviewPipelineStepJobFactory _validatingPreviewPipelineStepJobFactory;
        private readonly IPreviewStepErrorsGenerator _previewStepErrorsGenerator;

        public PreviewPipelineStepJobRunner(IValidatingPreviewPipelineStepJobFactory validatingPreviewPipelineStepJobFactory,
                                            IPreviewStepErrorsGenerator previewStepErrorsGenerator)
        {
            _validatingPreviewPipelineStepJobFactory = validatingPreviewPipelineStepJobFactory;
            _previewStepErrorsGenerator = previewStepErrorsGenerator;
        }

        public async Task<IPreviewPipelineStepJob> RunJob(IPipeline pipeline,
                                                          IStep step,
                                                          SourcePreviewSize sourcePreviewSize,
                                                          bool useProcessedDataIfAvailable,
                                                          IReadOnlyList<IPipelineReference> extraDependencies,
                                                          CancellationToken cancellationToken)
        {
            IValidatingPreviewJob<IPipelineStepPreviewRuleSet, IPreviewPipelineStepJob> job = _validatingPreviewPipelineStepJobFactory.CreateJob(pipeline,
                                                                                                                                                step,
                                                                                                                                                sourcePreviewSize,
                                                                                                                                                useProcessedDataIfAvailable,
                                                                                                                                                extraDependencies);
            // Log.Logger is Serilog's static logger, not one injected into this class.
            await job.RunAsync(Log.Logger, cancellationToken)
                     .ConfigureAwait(false);

            // Checked after the run, so a job that finishes after cancellation surfaces as
            // OperationCanceledException rather than as a success or a failure.
            cancellationToken.ThrowIfCancellationRequested();

            if (job.Result != JobResult.Success)
            {
                HandleFailedJob(job);
            }

            // Reached only on success, since HandleFailedJob never returns normally.
            return job.PreviewJob;
        }

        private void HandleFailedJob(IValidatingPreviewJob<IPipelineStepPreviewRuleSet, IPreviewPipelineStepJob> completedJob)
        {
            // Validation is checked first, so when it fails a bare ValidationException is thrown
            // and no preview errors are generated, whatever state the preview job is in.
            if (completedJob.ValidationJob.Result != JobResult.Success)
            {
                throw new ValidationException();
            }

            // Validation passed, so the failure came from the preview itself; its errors are
            // collected from the preview job and carried in the PreviewException.
            throw new PreviewException(_previewStepErrorsGenerator.CreatePreviewErrors(completedJob.PreviewJob));
        }
    }
}
