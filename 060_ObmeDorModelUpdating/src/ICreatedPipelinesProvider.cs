/*
 * Exposes the pipelines that a job or other producer has created.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.ModelUpdating
{
    public interface ICreatedPipelinesProvider
    {
        IEnumerable<IPipeline> CreatedPipelines { get; }
    }
}
