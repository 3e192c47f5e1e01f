/*
 * Pairs a warehouse view's table identifier with a sequence of pipeline references.
 */
using ObmeDor.SqlGraph;
using System.Collections.Generic;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps
{
    public interface IPipelineWarehouseViewDependency
    {
        ITableId ViewId { get; }
        IEnumerable<IPipelineReference> PipelineReferences { get; }
    }
}
