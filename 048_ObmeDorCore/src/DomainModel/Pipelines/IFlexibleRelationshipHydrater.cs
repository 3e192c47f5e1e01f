/*
 * Turns flexible relationship state into a live IFlexibleRelationship; unlike the cube hydrater it
 * also needs a parent pipeline judge.
 */
namespace ObmeDor.Core.DomainModel.Pipelines;

public interface IFlexibleRelationshipHydrater
{
    IFlexibleRelationship Hydrate(IFlexibleRelationshipState state, IIsParentPipelineJudge isParentPipelineJudge, IPipelineReferenceFactory pipelineReferenceFactory);
}
