/*
 * Builds dependency descriptions for warehouse operations in preview runs. Each method wraps a
 * data script or pipeline dependency object in PreviewWarehouseDataDependencies together with the
 * preview state lookup. Only the data script variant also receives the read-only model.
 */
namespace ObmeDor.Core.DomainModel.Preview
{
  using ObmeDor.Core.DomainModel.Pipelines.Jobs;
  using ObmeDor.Core.DomainModel.Processing;
  using ObmeDor.Core.DomainModel.Processing.Scripts;

  using IPipeline = ObmeDor.Core.DomainModel.Pipelines.IPipeline;

  internal class PreviewWarehouseOperationWithDependenciesFactory : IWarehouseOperationWithDependenciesFactory
  {

    private readonly IScriptsModifyingPipelinesLookup _scriptsModifyingPipelinesLookup;

    private readonly IWarehousePreviewStateLookup _warehousePreviewStateLookup;

    private readonly IReadOnlyModel _model;

    public PreviewWarehouseOperationWithDependenciesFactory(
      IScriptsModifyingPipelinesLookup scriptsModifyingPipelinesLookup,
      IWarehousePreviewStateLookup warehousePreviewStateLookup,
      IReadOnlyModel model)
    {
      this._scriptsModifyingPipelinesLookup = scriptsModifyingPipelinesLookup;
      _warehousePreviewStateLookup = warehousePreviewStateLookup;
      _model = model;
    }

    /// <summary>
    /// The data script wrapper gets the model in addition to the scripts lookup, unlike the
    /// pipeline wrapper below.
    /// </summary>
    public IWarehouseOperationWithDependencies CreateForDataScript(IDataScript dataScript)
    {
      return new PreviewWarehouseDataDependencies(
        new DataScriptWithWarehouseDataDependencies(dataScript, _scriptsModifyingPipelinesLookup, this._model),
        _warehousePreviewStateLookup);
    }

    /// <summary>
    /// Every pipeline wrapper shares this factory's scripts lookup and preview state lookup.
    /// </summary>
    public IWarehouseOperationWithDependencies CreateForPipeline(IPipeline pipeline)
    {
      return new PreviewWarehouseDataDependencies(
        new PipelineWithWarehouseDataDependencies(pipeline, this._scriptsModifyingPipelinesLookup),
        _warehousePreviewStateLookup);
    }

  }
}
