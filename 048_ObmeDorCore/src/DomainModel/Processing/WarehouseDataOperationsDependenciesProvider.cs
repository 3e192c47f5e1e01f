/*
 * Expands a set of root pipelines and data scripts into the operations of a dependency tree built
 * from them. Roots become WarehouseOperationNode objects, which build their own dependency nodes
 * through the same factory. The tree's nodes are visited in the order it lists them by an
 * accumulator that splits them into pipeline and data-script lists, and that accumulator is the
 * returned result.
 */
using System.Collections.Generic;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Dependencies;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Processing.Scripts;

namespace ObmeDor.Core.DomainModel.Processing;

internal class WarehouseDataOperationsDependenciesProvider : IWarehouseDataOperationsDependenciesProvider
{
    private readonly IWarehouseOperationNodeFactory _warehouseOperationNodeFactory;

    public WarehouseDataOperationsDependenciesProvider(IWarehouseOperationNodeFactory warehouseOperationNodeFactory)
    {
        _warehouseOperationNodeFactory = warehouseOperationNodeFactory;
    }

    public IWarehouseOperationNodes GetAllDependencyNodes(IWarehouseOperationNodes rootNodes)
    {
        var dependencyTree = new DependencyTree<WarehouseOperationNode>(_warehouseOperationNodeFactory.CreateWarehouseOperationNodes(rootNodes));
        var warehouseOperationNodes = new WarehouseOperationNodesAccumulator();
        dependencyTree.Nodes.ForEach(n => { n.Accept(warehouseOperationNodes); });
        return warehouseOperationNodes;
    }

    /// <summary>
    /// Serves both as the visitor and as the returned node set. The lists keep visit order and do
    /// no deduplication of their own.
    /// </summary>
    private class WarehouseOperationNodesAccumulator : IWarehouseOperationVisitor, IWarehouseOperationNodes
    {
        private readonly List<IPipeline> _pipelines = new();
        private readonly List<IDataScript> _dataScripts = new();

        public IReadOnlyList<IPipeline> Pipelines => _pipelines;

        public IReadOnlyList<IDataScript> DataScripts => _dataScripts;

        public void Visit(IPipeline pipeline)
        {
            _pipelines.Add(pipeline);
        }

        public void Visit(IDataScript dataScript)
        {
            _dataScripts.Add(dataScript);
        }
    }
}
