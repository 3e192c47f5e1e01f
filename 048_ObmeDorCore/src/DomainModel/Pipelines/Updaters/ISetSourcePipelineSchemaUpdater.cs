/*
 * Declares updating a pipeline's schema, with the pipeline as the only input.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Updaters;

public interface ISetSourcePipelineSchemaUpdater
{
    void UpdateSchema(IPipeline pipeline);
}
