/*
 * Declares copying data info for a pipeline with an IFromPipelineLoader, with separate methods for
 * its loader and its initial step.
 */
using ObmeDor.Core.DomainModel.Pipelines.Loaders;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters;

public interface ISetSourcePipelineCopyDataInfoUpdater
{
    void CopyDataInfoForLoader(IPipeline<IFromPipelineLoader> pipeline);
    void CopyDataInfoForInitialStep(IPipeline<IFromPipelineLoader> pipeline);
}
