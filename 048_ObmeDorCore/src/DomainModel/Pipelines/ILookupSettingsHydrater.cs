/*
 * Turns stored lookup settings into hydrated lookup settings, using the relationship provider
 * reference, parent pipeline judge and pipeline reference factory passed alongside.
 */
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;

namespace ObmeDor.Core.DomainModel.Pipelines;

public interface ILookupSettingsHydrater
{
    IHydratedLookupSettings Hydrate(ILookupSettings state, IRelationshipProviderReference relationshipProviderReference, IIsParentPipelineJudge isParentPipelineJudge, IPipelineReferenceFactory pipelineReferenceFactory);
}
