/*
 * Exposes the pipelines counted as modified as an enumerable sequence.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Jobs
{
    using System.Collections.Generic;

    public interface IModifiedPipelinesProvider
    {
        IEnumerable<IPipeline> ModifiedPipelines { get; }
    }
}
