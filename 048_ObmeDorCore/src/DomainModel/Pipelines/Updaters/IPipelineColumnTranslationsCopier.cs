/*
 * Declares copying column translations into a pipeline whose loader is typed as
 * IFromPipelineLoader.
 */
using ObmeDor.Core.DomainModel.Pipelines.Loaders;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters;

public interface IPipelineColumnTranslationsCopier
{
    void CopyTranslationsFromSourcePipeline(IPipeline<IFromPipelineLoader> pipeline);
}
