/*
 * Turns lookup path part state into a live ILookupPathPart, using a relationship provider
 * reference, a parent pipeline judge and a pipeline reference factory; ILookupSettingsHydrater
 * takes the same three helpers.
 */
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;

namespace ObmeDor.Core.DomainModel.Pipelines
{
    public interface ILookupPathPartHydrater
    {
        ILookupPathPart Hydrate(ILookupPathPartState state, IRelationshipProviderReference relationshipProviderReference, IIsParentPipelineJudge isParentPipelineJudge, IPipelineReferenceFactory pipelineReferenceFactory);
    }
}
