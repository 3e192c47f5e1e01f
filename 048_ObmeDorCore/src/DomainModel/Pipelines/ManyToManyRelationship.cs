/*
 * Wraps a stored many-to-many relationship state as a domain relationship. Id, Name and
 * Description read straight from the state, and setting Name writes back into it. Bridge and
 * RelationToBridge convert the state's optional pipeline reference states through the injected
 * factory on every read. Nothing is cached, so each read reflects the current state.
 */
using GarmeFen.Core.Localization;
using Pelvazo.Collections;

namespace ObmeDor.Core.DomainModel.Pipelines;

/// <summary>
/// A many-to-many relationship.
/// </summary>
public class ManyToManyRelationship : IManyToManyRelationship
{
    private IManyToManyRelationshipState _state;
    private IPipelineReferenceFactory _pipelineReferenceFactory;

    public ManyToManyRelationship(IManyToManyRelationshipState state, IPipelineReferenceFactory pipelineReferenceFactory)
    {
        _state = state;
        _pipelineReferenceFactory = pipelineReferenceFactory;
    }

    public RelationshipId Id => _state.Id;

    public LocalizableString Name
    {
        get => _state.Name;
        set => _state.Name = value;
    }

    public LocalizableString Description => _state.Description;

    public Maybe<IPipelineReference> Bridge
    {
        get
        {
            var bridgeState = _state.BridgePipeline;
            return bridgeState.Select(_pipelineReferenceFactory.CreatePipelineReference);
        }
    }

    public Maybe<IPipelineReference> RelationToBridge
    {
        get
        {
            var relationToBridgeState = _state.RelationToBridgePipeline;
            return relationToBridgeState.Select(_pipelineReferenceFactory.CreatePipelineReference);
        }
    }
}
