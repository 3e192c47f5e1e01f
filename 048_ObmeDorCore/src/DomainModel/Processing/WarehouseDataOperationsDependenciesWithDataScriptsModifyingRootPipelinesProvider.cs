/*
 * Widens the root set before dependency expansion. Every data script in the model that modifies at
 * least one root pipeline is added to the root data scripts, and the combined roots go to the
 * inner provider with the root pipelines unchanged.
 */
using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.Core.DomainModel.Processing;

internal class WarehouseDataOperationsDependenciesWithDataScriptsModifyingRootPipelinesProvider : IWarehouseDataOperationsDependenciesWithDataScriptsModifyingRootPipelinesProvider
{
    private readonly IReadOnlyModel _model;
    private readonly IWarehouseDataOperationsDependenciesProvider _innerDependenciesProvider;

    public WarehouseDataOperationsDependenciesWithDataScriptsModifyingRootPipelinesProvider(IReadOnlyModel model,
                                                                                            IWarehouseDataOperationsDependenciesProvider innerDependenciesProvider)
    {
        _model = model;
        _innerDependenciesProvider = innerDependenciesProvider;
    }

    public IWarehouseOperationNodes GetAllDependencyNodes(IWarehouseOperationNodes rootNodes)
    {
        // Lazy, evaluated by the ToList below, with Intersect using the pipelines' default
        // equality. Concat keeps repeats, so a root script that also modifies a root pipeline is
        // listed twice in the roots passed on.
        var dataScriptsModifyingPipelinesInRootPipelineSet = _model.DataScripts
                                                                   .Where(s => s.PipelinesModifiedByScript.Intersect(rootNodes.Pipelines).Any());

        return _innerDependenciesProvider.GetAllDependencyNodes(
            new WarehouseOperationNodes(rootNodes.DataScripts.Concat(dataScriptsModifyingPipelinesInRootPipelineSet).ToList(), rootNodes.Pipelines));
    }
}
