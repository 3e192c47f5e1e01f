/*
 * Exposes the added pipelines, each loaded from a data-source table. The processing and analytics
 * job factories take this provider as their input.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;

namespace ObmeDor.UI.Jobs
{
    public interface IAddedPipelinesProvider
    {
        IReadOnlyList<IPipeline<IFromDataSourceTableLoader>> AddedPipelines { get; }
    }
}
