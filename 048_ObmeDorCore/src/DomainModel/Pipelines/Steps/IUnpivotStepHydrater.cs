/*
 * Turns an UnpivotStepState into an IUnpivotStep, given the relationship provider, parent-pipeline
 * judge and reference factory.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Steps
{
    public interface IUnpivotStepHydrater
    {
        IUnpivotStep Hydrate(UnpivotStepState state, IRelationshipProviderReference relationshipProviderReference, IIsParentPipelineJudge isParentPipelineJudge, IPipelineReferenceFactory pipelineReferenceFactory);
    }
}
