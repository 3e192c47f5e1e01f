/*
 * Turns a set of data scripts and pipelines into warehouse operation nodes. Data scripts come
 * first, then pipelines, each wrapped by the operation factory and given this factory, so nodes
 * can create their own dependency nodes.
 */
using System.Collections.Generic;
using System.Linq;

namespace ObmeDor.Core.DomainModel.Processing;

internal class WarehouseOperationNodeFactory : IWarehouseOperationNodeFactory
{
    private readonly IWarehouseOperationWithDependenciesFactory _warehouseOperationWithDependenciesFactory;

    public WarehouseOperationNodeFactory(IWarehouseOperationWithDependenciesFactory warehouseOperationWithDependenciesFactory)
    {
        _warehouseOperationWithDependenciesFactory = warehouseOperationWithDependenciesFactory;
    }

    /// <summary>
    /// Deferred query: each enumeration creates new wrappers and nodes.
    /// </summary>
    public IEnumerable<WarehouseOperationNode> CreateWarehouseOperationNodes(IWarehouseOperationNodes warehouseOperationNodes)
    {
        return warehouseOperationNodes.DataScripts
                                      .Select(_warehouseOperationWithDependenciesFactory.CreateForDataScript)
                                      .Concat(warehouseOperationNodes.Pipelines
                                                                     .Select(_warehouseOperationWithDependenciesFactory.CreateForPipeline))
                                      .Select(wo => new WarehouseOperationNode(wo, this));
    }
}
