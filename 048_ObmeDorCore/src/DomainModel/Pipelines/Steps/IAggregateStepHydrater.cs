/*
 * Turns an AggregateStepState into an IAggregateStep, supplied with the relationship provider,
 * parent-pipeline judge and reference factory.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Steps
{
    public interface IAggregateStepHydrater
    {
        IAggregateStep Hydrate(AggregateStepState state, IRelationshipProviderReference relationshipProviderReference, IIsParentPipelineJudge isParentPipelineJudge, IPipelineReferenceFactory pipelineReferenceFactory);
    }
}
