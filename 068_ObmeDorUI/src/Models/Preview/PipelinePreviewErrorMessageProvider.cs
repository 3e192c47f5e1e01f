/*
 * Turns preview failures into localized messages for the pipeline held by the instance. Loader,
 * step and finalize messages compare the failing pipeline with that held pipeline using Equals.
 * When they match, the plain template is used; otherwise a variant is used that also includes the
 * failing pipeline's display name. Validation, bootstrap warehouse and script errors ignore the
 * pipeline and use a single template each.
 */
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Preview;
using ObmeDor.UI.Localization;
using Pelvazo.Text;

namespace ObmeDor.UI.Models.Preview;

public class PipelinePreviewErrorMessageProvider : IPreviewErrorMessageProvider
{
    private IPipeline _pipeline;

    public PipelinePreviewErrorMessageProvider(IPipeline pipeline)
    {
        _pipeline = pipeline;
    }

    public string GetValidationErrorMessage()
    {
        return PipelineText.PreviewError_ValidationError;
    }

    public string GetBootstrapWarehouseErrorMessage(string error)
    {
        return ModellerText.PreviewError.FormatWith(
            PipelineText.Type_Warehouse, error);
    }

    public string GetLoaderDataSourceErrorMessage(IPipeline pipelineWithError, string dataSourceError)
    {
        return GetLoaderErrorMessage(ModellerText.Type_DataSource, dataSourceError, pipelineWithError);
    }

    public string GetLoaderWarehouseErrorMessage(IPipeline pipelineWithError, string warehouseError)
    {
        return GetLoaderErrorMessage(PipelineText.Type_Warehouse, warehouseError, pipelineWithError);
    }

    /// <summary>
    /// Virtual, so a subclass can reword step errors. Both branches put the warehouse type text and
    /// the step's name ahead of the error.
    /// </summary>
    public virtual string GetStepErrorMessage(IPipeline pipelineWithError, StepPreviewError stepError)
    {
        if (_pipeline.Equals(pipelineWithError))
        {
            return PipelineText.PreviewError_Step.FormatWith(
                PipelineText.Type_Warehouse, stepError.Step.Name, stepError.Error);
        }

        return PipelineText.PreviewError_StepPipeline.FormatWith(
            PipelineText.Type_Warehouse, stepError.Step.Name, pipelineWithError.Name.Display, stepError.Error);
    }

    public string GetFinalizeErrorMessage(IPipeline pipelineWithError, string finalizeError)
    {
        if (_pipeline.Equals(pipelineWithError))
        {
            return ModellerText.PreviewError.FormatWith(
                ModellerText.Type_Unexpected, finalizeError);
        }

        return PipelineText.PreviewError_FinalizePipeline.FormatWith(
            ModellerText.Type_Unexpected, pipelineWithError.Name.Display, finalizeError);
    }

    /// <summary>
    /// Shared by the data source and warehouse loader methods, which differ only in the type text
    /// they pass as errorTypeMessage.
    /// </summary>
    private string GetLoaderErrorMessage(string errorTypeMessage, string loaderError, IPipeline pipelineWithError)
    {
        if (_pipeline.Equals(pipelineWithError))
        {
            return PipelineText.PreviewError_Loader.FormatWith(errorTypeMessage, loaderError);
        }

        return PipelineText.PreviewError_LoaderPipeline.FormatWith(
            errorTypeMessage, pipelineWithError.Name.Display, loaderError);
    }

    /// <summary>
    /// The template receives the statement number first, then the script name, then the error,
    /// which is not the parameter order.
    /// </summary>
    public string GetProcessScriptErrorMessage(string scriptName, int statementNumber, string error)
    {
        return PipelineText.PreviewError_Script.FormatWith(statementNumber, scriptName, error);

    }
}
