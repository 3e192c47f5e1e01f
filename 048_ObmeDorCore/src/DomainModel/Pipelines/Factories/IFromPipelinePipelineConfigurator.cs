/*
 * Applies configuration to an existing pipeline typed to an IFromPipelineLoader and returns
 * nothing.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Factories
{
    using Loaders;

    public interface IFromPipelinePipelineConfigurator
    {
        void ConfigurePipeline(IPipeline<IFromPipelineLoader> pipeline);
    }
}
