/*
 * Stands for one warehouse view in a dependency graph and keeps the given sequence of upstream
 * view nodes as it is, without copying.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Dependencies;

namespace ObmeDor.Core.DomainModel.Pipelines
{
    public class PipelineWarehouseViewNode : IHasDependencies<PipelineWarehouseViewNode>
    {
        public PipelineWarehouseViewNode(IEnumerable<PipelineWarehouseViewNode> sourceViews)
        {
            Dependencies = sourceViews;
        }

        public IEnumerable<PipelineWarehouseViewNode> Dependencies { get; }
    }
}
