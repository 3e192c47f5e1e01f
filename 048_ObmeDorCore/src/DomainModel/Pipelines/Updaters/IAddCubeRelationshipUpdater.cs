/*
 * Declares adding a relationship, identified by its RelationshipId, to a pipeline.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Updaters;

public interface IAddCubeRelationshipUpdater
{
    void AddRelationship(IPipeline pipeline, RelationshipId relationshipId);
}
