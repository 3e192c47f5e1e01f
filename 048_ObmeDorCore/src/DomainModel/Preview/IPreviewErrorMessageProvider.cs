/*
 * Declares building error text for each stage of a preview: validation, warehouse bootstrap,
 * loader data source, loader warehouse, step, finalize and process script.
 */
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.Core.DomainModel.Preview
{
    public interface IPreviewErrorMessageProvider
    {
        string GetValidationErrorMessage();
        string GetBootstrapWarehouseErrorMessage(string error);
        string GetLoaderDataSourceErrorMessage(IPipeline pipelineWithError, string dataSourceError);
        string GetLoaderWarehouseErrorMessage(IPipeline pipelineWithError, string warehouseError);
        string GetStepErrorMessage(IPipeline pipelineWithError, StepPreviewError stepError);
        string GetFinalizeErrorMessage(IPipeline pipelineWithError, string finalizeError);
        /// <summary>
        /// Unlike the pipeline messages, this one identifies the script by its name as a string and
        /// takes a statement number alongside the error.
        /// </summary>
        string GetProcessScriptErrorMessage(string scriptName, int statementNumber, string error);
    }
}
