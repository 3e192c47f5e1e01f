/*
 * Creates the dependency wrapper for each kind of warehouse operation, fresh on every call. Data
 * scripts get a wrapper given the script lookup and the read-only model. Pipelines get one given
 * only the lookup, which maps their dependency pipelines to the scripts modifying them.
 */
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.DomainModel.Processing.Scripts;

namespace ObmeDor.Core.DomainModel.Processing;

internal class WarehouseOperationWithDependenciesFactory : IWarehouseOperationWithDependenciesFactory
{
    private readonly IScriptsModifyingPipelinesLookup _scriptsModifyingPipelinesLookup;
    private readonly IReadOnlyModel _model;

    public WarehouseOperationWithDependenciesFactory(IScriptsModifyingPipelinesLookup scriptsModifyingPipelinesLookup, IReadOnlyModel model)
    {
        _scriptsModifyingPipelinesLookup = scriptsModifyingPipelinesLookup;
        _model = model;
    }

    public IWarehouseOperationWithDependencies CreateForDataScript(IDataScript dataScript)
    {
        return new DataScriptWithWarehouseDataDependencies(dataScript, _scriptsModifyingPipelinesLookup, _model);
    }

    public IWarehouseOperationWithDependencies CreateForPipeline(IPipeline pipeline)
    {
        return new PipelineWithWarehouseDataDependencies(pipeline, _scriptsModifyingPipelinesLookup);
    }
}
