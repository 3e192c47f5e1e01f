/*
 * Returns the primary virtual data suppliers for a set of pipelines as a single sequence.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;

namespace ObmeDor.Core.Relational
{
    public interface IPipelineDataSuppliersProvider
    {
        IEnumerable<IVirtualDataSupplier> AllPrimaryDataSuppliers(IEnumerable<IPipeline> pipelines);
    }
}
