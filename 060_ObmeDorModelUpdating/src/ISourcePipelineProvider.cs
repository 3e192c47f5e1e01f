/*
 * Declares a lookup that maps a loader to its source pipeline.
 */
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;

namespace ObmeDor.ModelUpdating
{
    public interface ISourcePipelineProvider
    {
        IPipeline GetSourcePipeline(ILoader loader);
    }
}
