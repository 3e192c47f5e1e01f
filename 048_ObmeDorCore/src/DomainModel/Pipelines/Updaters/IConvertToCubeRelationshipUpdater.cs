/*
 * Declares converting a relationship, given only its RelationshipId, to a cube relationship.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Updaters;

public interface IConvertToCubeRelationshipUpdater
{
    void ConvertToCubeRelationship(RelationshipId relationshipId);
}
