/*
 * Declares updating the initial step of a pipeline whose loader is typed as IFromPipelineLoader.
 */
using ObmeDor.Core.DomainModel.Pipelines.Loaders;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters;

public interface IFromPipelinePipelineFirstStepUpdater
{
    void UpdateInitialStep(IPipeline<IFromPipelineLoader> pipeline);
}
