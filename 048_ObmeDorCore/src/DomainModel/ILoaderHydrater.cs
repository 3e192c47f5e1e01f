/*
 * Rebuilds an ILoader from its state, using the supplied factories to create its pipeline and data
 * source references.
 */
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;

namespace ObmeDor.Core.DomainModel
{
    public interface ILoaderHydrater
    {
        ILoader Hydrate(ILoaderState state, IPipelineReferenceFactory pipelineReferenceFactory,IDataSourceReferenceFactory dataSourceReferenceFactory);
    }
}
