/*
 * Finds the pipeline in a read-only model whose warehouse table id, resolved to a named table id
 * through the operation context's schema info, equals a requested id.
 */
using Pelvazo.Collections;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.SqlGraph;

namespace ObmeDor.UI.Models.Pipeline;

public class ModelSearchForPipelineByTable : IModelSearchForPipelineByTable
{
    private IReadOnlyModel _model;

    public ModelSearchForPipelineByTable(IReadOnlyModel model, IWarehouseOperationContext operationContext)
    {
        _model = model;
        _resolver = operationContext.CommandExecutor.SchemaInfo;
    }

    private readonly INamedTableIdResolver _resolver;

    public Maybe<IPipeline> Find(NamedTableId tableId)
    {
        // Each pipeline's table id is resolved on every call, in AllPipelines order, until the
        // first match.
        return _model.AllPipelines.FirstOrNone(p => _resolver.Resolve(p.WarehouseTableId).Equals(tableId));
    }
}
