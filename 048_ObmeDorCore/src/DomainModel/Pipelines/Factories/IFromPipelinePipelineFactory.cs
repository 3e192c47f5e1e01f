/*
 * Creates a pipeline typed to an IFromPipelineLoader from a localizable name and a source pipeline
 * passed as the untyped IPipeline.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Factories
{
    using GarmeFen.Core.Localization;
    using Loaders;

    public interface IFromPipelinePipelineFactory
    {
        IPipeline<IFromPipelineLoader> CreatePipeline(
            LocalizableString name,
            IPipeline sourcePipeline);
    }
}
