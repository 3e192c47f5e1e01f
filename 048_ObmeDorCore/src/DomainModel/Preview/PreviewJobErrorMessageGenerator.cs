/*
 * Turns the outcome of a validating preview job into one error message, or null when there is
 * nothing to report. Checks run in a fixed order: failed validation first, then a bootstrap
 * exception, then errors gathered per pipeline job group and per process script job. A pipeline
 * group counts only when at least one of its jobs ended in JobResult.Error. Each such group yields
 * loader, step and finalize messages taken from its sub-jobs' exceptions. The class is registered
 * as a single instance under its interface.
 */
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.Core.Jobs;

namespace ObmeDor.Core.DomainModel.Preview
{
    [SingleInstance(As = new[] { typeof(IPreviewJobErrorMessageGenerator) })]
    internal class PreviewJobErrorMessageGenerator : IPreviewJobErrorMessageGenerator
    {
        private readonly IPreviewErrorsMessageGenerator _previewErrorsMessageGenerator;
        private readonly IPipelinePreviewErrorGenerator _pipelinePreviewErrorGenerator;

        public PreviewJobErrorMessageGenerator(
            IPreviewErrorsMessageGenerator previewErrorsMessageGenerator,
            IPipelinePreviewErrorGenerator pipelinePreviewErrorGenerator)
        {
            _previewErrorsMessageGenerator = previewErrorsMessageGenerator;
            _pipelinePreviewErrorGenerator = pipelinePreviewErrorGenerator;
        }

        public string CreateErrorMessage(
            IValidatingPreviewJob<IRuleSet, IPreviewJob> job,
            IPreviewErrorMessageProvider previewErrorMessageProvider)
        {
            // Validation comes first. Unless it succeeded, the provider's validation message is
            // returned and the preview job's results are never inspected.
            if (job.ValidationJob.Result != JobResult.Success)
                return previewErrorMessageProvider.GetValidationErrorMessage();

            var bootstrapException = job.PreviewJob.BootstrapException;
            // A bootstrap exception produces a PreviewErrors built from its message alone, and the
            // per-group and script errors are not gathered.
            if (bootstrapException != null)
                return _previewErrorsMessageGenerator.CreateMessage(new PreviewErrors(bootstrapException.Message),
                    previewErrorMessageProvider);

            var previewErrors = CreatePreviewErrors(job.PreviewJob);
            // A message is built only when at least one of the two arrays is non-empty. Otherwise
            // control falls through to default, which for string is null.
            if (previewErrors.PipelineErrors.Any() || previewErrors.ProcessScriptErrors.Any())
            {
                return _previewErrorsMessageGenerator.CreateMessage(previewErrors, previewErrorMessageProvider);
            }

            return default;
        }

        private PreviewErrors CreatePreviewErrors(IPreviewJob job)
        {
            var pipelineErrors = CreatePipelinePreviewErrors(job.PreviewJobGroups).ToArray();
            var scriptErrors = _pipelinePreviewErrorGenerator.CreateScriptPreviewErrors(job.ProcessScriptJobs).ToArray();
            return new PreviewErrors(pipelineErrors, scriptErrors);
        }

        private IEnumerable<PipelinePreviewError> CreatePipelinePreviewErrors(
            IEnumerable<PreviewJobGroup> previewJobGroups)
        {
            // The query is lazy until ToArray runs in CreatePreviewErrors. A group whose jobs are
            // all non-error, or that has no jobs, is skipped.
            return previewJobGroups
                .Where(g => g.Jobs.Any(j => j.Result == JobResult.Error))
                .Select(CreatePreviewError);
        }

        private PipelinePreviewError CreatePreviewError(PreviewJobGroup jobGroup)
        {
            // Null-conditional access leaves a message null when its sub-job or exception is
            // absent. The steps job is wrapped as a Maybe so the step-error generator can handle a
            // missing one.
            return new PipelinePreviewError(jobGroup.Pipeline)
            {
                LoaderDataSourceError = jobGroup.PreviewLoaderJob?.DataSourceException?.Message,
                LoaderWarehouseError = jobGroup.PreviewLoaderJob?.WarehouseException?.Message,
                StepError = _pipelinePreviewErrorGenerator.CreateStepError(MaybeEx.Maybe<IPreviewStepsJob>(jobGroup.PreviewStepsJob)),
                FinalizeError = jobGroup.FinalizePreviewJob?.Exception?.Message
            };
        }
    }
}
