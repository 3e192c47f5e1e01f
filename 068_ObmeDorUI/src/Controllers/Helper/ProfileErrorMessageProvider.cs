/*
 * Words preview errors for the profiling of one pipeline step, and names the failing step or
 * pipeline only when it differs from the one being profiled. Each method picks a PipelineText
 * template and fills it through FormatWith. The warehouse type label is used everywhere except for
 * data-source loader errors.
 */
using ObmeDor.Core.DomainModel.Preview;
using ObmeDor.UI.Localization;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using Pelvazo.Text;

namespace ObmeDor.UI.Controllers.Helper
{
	internal class ProfileErrorMessageProvider : IPreviewErrorMessageProvider
	{
		private readonly IPipeline _pipeline;
		private readonly IStep _step;

		/// <summary>
		/// The pipeline and step being profiled; the sources of errors are compared against them
		/// with Equals.
		/// </summary>
		public ProfileErrorMessageProvider(IPipeline pipeline, IStep step)
		{
			_pipeline = pipeline;
			_step = step;
		}

		public string GetValidationErrorMessage()
		{
			return PipelineText.ProfilingError_ValidationError;
		}

		public string GetBootstrapWarehouseErrorMessage(string error)
		{
			return PipelineText.ProfilingError.FormatWith(PipelineText.Type_Warehouse, error);
		}

		public string GetLoaderDataSourceErrorMessage(IPipeline pipelineWithError, string dataSourceError)
		{
			return GetLoaderErrorMessage(ModellerText.Type_DataSource, dataSourceError, pipelineWithError);
		}

		public string GetLoaderWarehouseErrorMessage(IPipeline pipelineWithError, string warehouseError)
		{
			return GetLoaderErrorMessage(PipelineText.Type_Warehouse, warehouseError, pipelineWithError);
		}

		public string GetStepErrorMessage(IPipeline pipelineWithError, StepPreviewError stepError)
		{
			// The cases are checked in order: the profiled step itself gets the plain message, a
			// step elsewhere in the same pipeline has its name added, and a step in another
			// pipeline gets both the step name and the pipeline name.
			if (_step.Equals(stepError.Step))
			{
				return PipelineText.ProfilingError.FormatWith(PipelineText.Type_Warehouse, stepError.Error);
			}

			if (_pipeline.Equals(pipelineWithError))
			{
				return PipelineText.ProfilingError_Step.FormatWith(PipelineText.Type_Warehouse, stepError.Step.Name, stepError.Error);
			}

			return PipelineText.ProfilingError_StepPipeline.FormatWith(PipelineText.Type_Warehouse, stepError.Step.Name, pipelineWithError.Name.Display, stepError.Error);
		}

		public string GetFinalizeErrorMessage(IPipeline pipelineWithError, string finalizeError)
		{
			if (_pipeline.Equals(pipelineWithError))
			{
				return PipelineText.ProfilingError.FormatWith(PipelineText.Type_Warehouse, finalizeError);
			}

			return PipelineText.ProfilingError_Pipeline.FormatWith(PipelineText.Type_Warehouse, finalizeError);
		}

		public string GetProcessScriptErrorMessage(string scriptName, int statementNumber, string error)
		{
			// Unlike the other templates, the script template takes the statement number first,
			// then the script name, then the error.
			return PipelineText.ProfilingError_Script.FormatWith(statementNumber, scriptName, error);
		}

		private string GetLoaderErrorMessage(string errorTypeMessage, string loaderError, IPipeline pipelineWithError)
		{
			// For the same pipeline only the type and the error are shown; for another pipeline
			// its display name goes between them.
			if (_pipeline.Equals(pipelineWithError))
			{
				return PipelineText.ProfilingError_Loader.FormatWith(errorTypeMessage, loaderError);
			}

			return PipelineText.ProfilingError_LoaderPipeline.FormatWith(errorTypeMessage, pipelineWithError.Name.Display, loaderError);
		}
	}
}
