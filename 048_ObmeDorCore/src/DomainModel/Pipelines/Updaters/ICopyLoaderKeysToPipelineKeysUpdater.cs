/*
 * Declares updating a pipeline's keys, with the pipeline as the only input.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Updaters
{
    public interface ICopyLoaderKeysToPipelineKeysUpdater
    {
        void UpdatePipelineKeys(IPipeline pipeline);
    }
}
