/*
 * Edits the pipeline references of a many-to-many relationship in a pipeline's state. Both public
 * methods find the relationship by id, then build a reference state by loading the target pipeline
 * through the provider and passing it to the factory. Setting the relation-to-bridge pipeline
 * clears the bridge pipeline. Setting the bridge pipeline also names an unnamed relationship after
 * that pipeline.
 */
using System.Linq;
using GarmeFen.Core.Localization;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.UI.Helper;
using Pelvazo.Collections;

namespace ObmeDor.UI.Commands.Pipeline;

public class ManyToManyPipelineUpdater : IManyToManyPipelineUpdater
{
    private readonly IPipelineProvider _pipelineProvider;

    private readonly IPipelineReferenceStateFactory _pipelineReferenceStateFactory;

    public ManyToManyPipelineUpdater(
        IPipelineProvider pipelineProvider,
        IPipelineReferenceStateFactory pipelineReferenceStateFactory)
    {
        _pipelineProvider = pipelineProvider;
        _pipelineReferenceStateFactory = pipelineReferenceStateFactory;
    }

    public void UpdateRelationToBridgePipeline(
        IPipeline pipeline,
        RelationshipId relationshipId,
        DomainObjectId relationToBridgePipelineId)
    {
        IManyToManyRelationshipState relationship = FindRelationship(pipeline, relationshipId);

        relationship.RelationToBridgePipeline = CreatePipelineReferenceState(relationToBridgePipelineId).Maybe();

        // Changing the relation-to-bridge reference always clears BridgePipeline, so a bridge must
        // be set again afterwards through UpdateBridgePipeline.
        relationship.BridgePipeline = Maybe.None<IPipelineReferenceState>();
    }

    public void UpdateBridgePipeline(
        IPipeline pipeline,
        RelationshipId relationshipId,
        DomainObjectId bridgePipelineId)
    {
        IManyToManyRelationshipState relationshipState = FindRelationship(pipeline, relationshipId);

        IPipelineReferenceState bridgePipeline = CreatePipelineReferenceState(bridgePipelineId);

        relationshipState.BridgePipeline = bridgePipeline.Maybe();

        // An existing name is kept. Only a null or empty name is replaced, so a blank relationship
        // bridged through a pipeline named Orders becomes Orders.
        if (relationshipState.Name.IsNullOrEmpty())
        {
            relationshipState.Name = new LocalizableString(bridgePipeline.Name);
        }
    }

    private IPipelineReferenceState CreatePipelineReferenceState(DomainObjectId pipelineId)
    {
        // The pipeline is loaded from the provider by id each time. The factory then turns it into
        // the reference state that gets stored.
        return _pipelineReferenceStateFactory.CreateReferenceState(_pipelineProvider.FindPipelineById(pipelineId));
    }

    private static IManyToManyRelationshipState FindRelationship(
        IPipeline pipeline,
        RelationshipId relationshipId)
    {
        // Only the many-to-many list is searched. First throws InvalidOperationException when no
        // relationship there has the id.
        return pipeline.State.ManyToManyRelationshipsState.ManyToManyRelationshipStates
            .First(r => r.Id == relationshipId);
    }
}
