/*
 * Declares applying default mappings for a cube relationship in a pipeline.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Updaters;

public interface ISetDefaultRelationshipMappingsUpdater
{
    void Update(IPipeline pipeline, ICubeRelationship relationship);
}
