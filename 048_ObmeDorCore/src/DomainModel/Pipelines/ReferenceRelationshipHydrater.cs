/*
 * Turns reference relationship states into ReferenceRelationship objects and is registered as one
 * shared Autofac instance behind IReferenceRelationshipHydrater. The relationship-reference
 * hydrater is injected once and handed to every result. The relationship provider reference, the
 * parent-pipeline judge and the pipeline reference factory come with each call, so each caller
 * supplies its own context.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;

namespace ObmeDor.Core.DomainModel.Pipelines;

/// <summary>
/// Implementation of <see cref="IReferenceRelationshipHydrater" /> that can transform a
/// <see cref="ReferenceRelationshipState" /> into a <see cref="ReferenceRelationship" />.
/// </summary>
[SingleInstance(As = new[] { typeof(IReferenceRelationshipHydrater) })]
public class ReferenceRelationshipHydrater : IReferenceRelationshipHydrater
{
    private IRelationshipReferenceHydrater _relationshipReferenceHydrater;

    public ReferenceRelationshipHydrater(IRelationshipReferenceHydrater relationshipReferenceHydrater)
    {
        _relationshipReferenceHydrater = relationshipReferenceHydrater;
    }

    public IReferenceRelationship Hydrate(IReferenceRelationshipState referenceRelationshipState,
        IRelationshipProviderReference relationshipProviderReference,
        IIsParentPipelineJudge isParentPipelineJudge,
        IPipelineReferenceFactory pipelineReferenceFactory)
    {
        // The constructor's argument order differs from this method's parameters: the factory goes
        // second and the provider reference fourth.
        return new ReferenceRelationship(referenceRelationshipState, pipelineReferenceFactory, _relationshipReferenceHydrater, relationshipProviderReference, isParentPipelineJudge);
    }
}
