/*
 * Turns a HistoryStepState into an IHistoryStep, supplied with the relationship provider,
 * parent-pipeline judge and reference factory.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Steps
{
    public interface IHistoryStepHydrater
    {
        IHistoryStep Hydrate(HistoryStepState state, IRelationshipProviderReference relationshipProviderReference, IIsParentPipelineJudge isParentPipelineJudge, IPipelineReferenceFactory pipelineReferenceFactory);
    }
}
