/*
 * Declares converting a relationship, given only its RelationshipId, to a flexible relationship.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Updaters;

public interface IConvertToFlexibleRelationshipUpdater
{
    void ConvertToFlexibleRelationship(RelationshipId relationshipId);
}
