/*
 * Supplies system-generated indexes for a pipeline. The interface is marked
 * RegisterAllImplementations.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Indexes
{
    using Pelvazo.Attributes;
    using System.Collections.Generic;

    [RegisterAllImplementations]
    public interface ISystemPipelineIndexes
    {
        IEnumerable<ISystemPipelineIndex> Get(IPipeline pipeline);
    }
}
