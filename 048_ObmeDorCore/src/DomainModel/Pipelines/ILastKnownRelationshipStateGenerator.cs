/*
 * Produces last known state from relationship state, using the same parent pipeline judge and
 * pipeline reference factory as the flexible relationship hydrater.
 */
namespace ObmeDor.Core.DomainModel.Pipelines;

public interface ILastKnownRelationshipStateGenerator
{
    ILastKnownRelationshipState GenerateLastKnownState(IRelationshipState relationshipState, IIsParentPipelineJudge isParentPipelineJudge, IPipelineReferenceFactory pipelineReferenceFactory);
}
