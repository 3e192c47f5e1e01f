/*
 * Converts cube relationship state into flexible relationship state, the reverse of the
 * cube-from-flexible creator.
 */
namespace ObmeDor.Core.DomainModel.Pipelines;

public interface IFlexibleRelationshipFromCubeRelationshipCreator
{
    IFlexibleRelationshipState Create(ICubeRelationshipState cubeRelationship);
}
