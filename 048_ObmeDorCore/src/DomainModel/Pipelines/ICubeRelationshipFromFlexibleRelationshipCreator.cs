/*
 * Converts flexible relationship state into cube relationship state;
 * IFlexibleRelationshipFromCubeRelationshipCreator converts the other way.
 */
namespace ObmeDor.Core.DomainModel.Pipelines;

public interface ICubeRelationshipFromFlexibleRelationshipCreator
{
    ICubeRelationshipState Create(IFlexibleRelationshipState flexibleRelationship);
}
