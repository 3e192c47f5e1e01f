/*
 * Declares adding a relationship by RelationshipId to a pipeline, with the same signature as the
 * cube relationship contract.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Updaters;

public interface IAddManyToManyRelationshipUpdater
{
    void AddRelationship(IPipeline pipeline, RelationshipId relationshipId);
}
