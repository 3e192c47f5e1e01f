/*
 * Derives an IncrementalLoadTypeConfiguration for a given pipeline.
 */
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.Core.IncrementalLoad
{
    public interface IDerivedIncrementalLoadTypeConfiguration
    {
        IncrementalLoadTypeConfiguration Get(IPipeline pipeline);
    }
}
