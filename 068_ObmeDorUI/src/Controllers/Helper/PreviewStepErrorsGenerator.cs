/*
 * Turns a finished preview job into PreviewErrors. A bootstrap failure yields a single message;
 * otherwise there is one entry per pipeline group that has a failed job, plus the script errors.
 * Building each entry is delegated to IPipelinePreviewErrorGenerator, and this class only chooses
 * which groups and sub-jobs to pass to it.
 */
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Preview;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.UI.Controllers.Helper
{
	[SingleInstance(As = new[]{typeof(IPreviewStepErrorsGenerator)})]
	public class PreviewStepErrorsGenerator : IPreviewStepErrorsGenerator
	{
		private readonly IPipelinePreviewErrorGenerator _pipelinePreviewErrorGenerator;

		public PreviewStepErrorsGenerator(IPipelinePreviewErrorGenerator pipelinePreviewErrorGenerator)
		{
			_pipelinePreviewErrorGenerator = pipelinePreviewErrorGenerator;
		}

		public PreviewErrors CreatePreviewErrors(IPreviewPipelineStepJob previewPipelineStepJob)
		{
			var bootstrapException = previewPipelineStepJob.BootstrapException;
			// A bootstrap failure short-circuits everything, so no group or script errors are
			// collected.
			if (bootstrapException != null)
			{
				return new PreviewErrors(bootstrapException.Message);
			}

			// ToList evaluates both lazy sequences here, so the generator is called once per group
			// now rather than again on each later enumeration.
			return new PreviewErrors(CreatePipelineErrors(previewPipelineStepJob.PreviewJobGroups).ToList(),
			                         _pipelinePreviewErrorGenerator.CreateScriptPreviewErrors(previewPipelineStepJob.ProcessScriptJobs).ToList());
		}

		private IEnumerable<PipelinePreviewError> CreatePipelineErrors(IEnumerable<PreviewJobGroup> previewJobGroups)
		{
			// A group counts if any of its jobs has JobResult.Error; groups whose jobs all
			// succeeded are dropped.
			return previewJobGroups
				.Where(g => g.Jobs.Any(j => j.Result == JobResult.Error))
				.Select(CreatePipelineError);
		}

		private PipelinePreviewError CreatePipelineError(PreviewJobGroup jobGroup)
		{
			var pipelinePreviewError = _pipelinePreviewErrorGenerator.CreatePreviewError(jobGroup.Pipeline, MaybeEx.Maybe(jobGroup.PreviewLoaderJob));
			if (jobGroup.PreviewStepsJob != null)
			{
				pipelinePreviewError.StepError = _pipelinePreviewErrorGenerator.CreateStepError(MaybeEx.Maybe(jobGroup.PreviewStepsJob));
			}

			if (jobGroup.FinalizePreviewJob != null)
			{
				// With no exception on the finalize job, the ?. leaves FinalizeError null.
				pipelinePreviewError.FinalizeError = jobGroup.FinalizePreviewJob.Exception?.Message;
			}

			return pipelinePreviewError;
		}
	}
}
