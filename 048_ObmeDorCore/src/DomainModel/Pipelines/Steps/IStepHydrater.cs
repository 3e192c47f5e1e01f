/*
 * Turns any IStepState into an IStep. Unlike the aggregate, history and unpivot hydraters, it also
 * takes the template reference hydrater.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Steps
{
    public interface IStepHydrater
    {
        IStep Hydrate(IStepState stepState, IRelationshipProviderReference relationshipProviderReference, IIsParentPipelineJudge isParentPipelineJudge, IPipelineReferenceFactory pipelineReferenceFactory, ICommonOutputStepTemplateReferenceHydrater templateReferenceHydrater);
    }
}
