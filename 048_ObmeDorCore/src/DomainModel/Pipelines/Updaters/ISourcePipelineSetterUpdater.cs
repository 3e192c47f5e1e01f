/*
 * Declares updating a pipeline, whose loader is typed as IFromPipelineLoader, for a new source
 * pipeline.
 */
using ObmeDor.Core.DomainModel.Pipelines.Loaders;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters;

public interface ISourcePipelineSetterUpdater
{
    void UpdateForNewSourcePipeline(IPipeline<IFromPipelineLoader> pipeline);
}
