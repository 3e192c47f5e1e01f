/*
 * Lists the pipelines that a given pipeline depends on for created times.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.Core.IncrementalLoad
{
    public interface ICreatedTimeDependenciesProvider
    {
        IEnumerable<IPipeline> CreatedTimeDependencies(IPipeline pipeline);
    }
}
