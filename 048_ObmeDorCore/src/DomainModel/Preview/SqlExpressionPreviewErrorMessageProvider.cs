/*
 * Produces the text for preview error messages by filling templates from UpdaterExceptionText with
 * FormatWith. One method covers each error kind: validation, bootstrap warehouse, loader data
 * source, loader warehouse, step, finalize and process script. Pipelines appear by their display
 * name. The class holds no state and is registered as a single instance.
 */
namespace ObmeDor.Core.DomainModel.Preview
{
  using Autofac.AttributeExtensions;

  using ObmeDor.Core.DomainModel.Pipelines.Updaters;

  using Pelvazo.Text;

  using IPipeline = ObmeDor.Core.DomainModel.Pipelines.IPipeline;

  [SingleInstance(As = new[] { typeof(ISqlExpressionPreviewErrorMessageProvider) })]
  internal class SqlExpressionPreviewErrorMessageProvider : ISqlExpressionPreviewErrorMessageProvider
  {

    public string GetValidationErrorMessage()
    {
      // This message takes no arguments, so the template is returned unchanged.
      return UpdaterExceptionText.ApplyExpression_ValidationException;
    }

    public string GetBootstrapWarehouseErrorMessage(string error)
    {
      return UpdaterExceptionText.WarehousePreviewException_Bootstrap.FormatWith(error);
    }

    public string GetLoaderDataSourceErrorMessage(IPipeline pipelineWithError, string dataSourceError)
    {
      return UpdaterExceptionText.DataSourcePreviewException.FormatWith(
        pipelineWithError.Name.Display,
        dataSourceError);
    }

    public string GetLoaderWarehouseErrorMessage(IPipeline pipelineWithError, string warehouseError)
    {
      return UpdaterExceptionText.WarehousePreviewException_Loader.FormatWith(
        pipelineWithError.Name.Display,
        warehouseError);
    }

    public string GetStepErrorMessage(IPipeline pipelineWithError, StepPreviewError stepError)
    {
      // The arguments fill the template in this order: step name, pipeline display name, error
      // text.
      return UpdaterExceptionText.WarehousePreviewException_Step.FormatWith(
        stepError.Step.Name,
        pipelineWithError.Name.Display,
        stepError.Error);
    }

    public string GetFinalizeErrorMessage(IPipeline pipelineWithError, string finalizeError)
    {
      // The finalize message uses the general WarehousePreviewException template rather than a
      // finalize-specific one.
      return UpdaterExceptionText.WarehousePreviewException.FormatWith(
        pipelineWithError.Name.Display,
        finalizeError);
    }

    public string GetProcessScriptErrorMessage(string scriptName, int statementNumber, string error)
    {
      // The statement number comes before the script name, so the template's placeholders must
      // follow that order.
      return UpdaterExceptionText.WarehousePreviewException_Script.FormatWith(
        statementNumber,
        scriptName,
        error);
    }

  }
}
