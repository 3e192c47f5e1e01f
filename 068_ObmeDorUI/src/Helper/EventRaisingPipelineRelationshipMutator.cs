/*
 * Wraps another relationship mutator and broadcasts a client event after each successful change.
 * Every public method calls the wrapped mutator first. Only when that call returns does it ask the
 * events factory for an added, changed or deleted event and send it to the session group. If the
 * wrapped call throws, the exception propagates and no event is sent, so clients are only told
 * about changes that happened.
 */
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;
using ObmeDor.UI.Jobs;
using ObmeDor.UI.Resources;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Api;

namespace ObmeDor.UI.Helper;

/// <summary>
/// Decorate a <see cref="IPipelineRelationshipMutator" /> to fire events when a relationship is added, changed or deleted.
/// </summary>
internal class EventRaisingPipelineRelationshipMutator : IPipelineRelationshipMutator
{
    /// <summary>
    /// The model, factory, sender and session id are fixed at construction. Every event therefore
    /// targets the same model and session group.
    /// </summary>
    private IModelResource _modelResource;
    private IPipelineRelationshipMutator _decorated;
    private IRelationshipEventsFactory _relationshipEventsFactory;
    private IClientMessageSender _messageSender;
    private SessionId _sessionId;

    public EventRaisingPipelineRelationshipMutator(IModelResource modelResource, IPipelineRelationshipMutator decorated, IRelationshipEventsFactory relationshipEventsFactory,
        IClientMessageSender messageSender, SessionId sessionId)
    {
        _modelResource = modelResource;
        _decorated = decorated;
        _relationshipEventsFactory = relationshipEventsFactory;
        _messageSender = messageSender;
        _sessionId = sessionId;
    }

    public void AddCubeRelationship(IPipeline pipeline, ICubeRelationshipState relationship)
    {
        // Delegating first means the factory builds the event after the relationship exists in the
        // pipeline.
        _decorated.AddCubeRelationship(pipeline, relationship);

        RaiseRelationshipAddedEvent(pipeline, relationship.Id);
    }

    public void AddFlexibleRelationship(IPipeline pipeline, IFlexibleRelationshipState relationship)
    {
        _decorated.AddFlexibleRelationship(pipeline, relationship);

        RaiseRelationshipAddedEvent(pipeline, relationship.Id);
    }

    /// <summary>
    /// Adding a mapping or a clause edits an existing relationship, so these raise a changed event
    /// rather than an added one.
    /// </summary>
    public void AddMapping(IPipeline pipeline, RelationshipId id, ICubeRelationshipMapping newMapping)
    {
        _decorated.AddMapping(pipeline, id, newMapping);

        RaiseRelationshipChangedEvent(pipeline, id);
    }

    public void AddClause(IPipeline pipeline, RelationshipId id, IRelationshipClauseState relationshipClause)
    {
        _decorated.AddClause(pipeline, id, relationshipClause);

        RaiseRelationshipChangedEvent(pipeline, id);
    }

    public void DeleteRelationship(IPipeline pipeline, RelationshipId id)
    {
        // The deleted event is created after removal, so the factory receives the id of a
        // relationship no longer in the pipeline.
        _decorated.DeleteRelationship(pipeline, id);

        RaiseRelationshipDeletedEvent(pipeline, id);
    }

    /// <summary>
    /// Both ReplaceWith overloads report a change under the replacement's own id.
    /// </summary>
    public void ReplaceWith(IPipeline pipeline, IFlexibleRelationshipState relationship)
    {
        _decorated.ReplaceWith(pipeline, relationship);

        RaiseRelationshipChangedEvent(pipeline, relationship.Id);
    }

    public void ReplaceWith(IPipeline pipeline, ICubeRelationshipState relationship)
    {
        _decorated.ReplaceWith(pipeline, relationship);

        RaiseRelationshipChangedEvent(pipeline, relationship.Id);
    }

    /// <summary>
    /// The three Raise helpers differ only in which factory method builds the event. Each sends the
    /// event to the whole session group, not to a single client.
    /// </summary>
    private void RaiseRelationshipAddedEvent(IPipeline pipeline, RelationshipId relationshipId)
    {
        _messageSender.SendEventToSessionGroup(_sessionId, _relationshipEventsFactory.CreateRelationshipAddedEvent(_modelResource, pipeline, relationshipId));
    }

    private void RaiseRelationshipChangedEvent(IPipeline pipeline, RelationshipId relationshipId)
    {
        _messageSender.SendEventToSessionGroup(_sessionId, _relationshipEventsFactory.CreateRelationshipChangedEvent(_modelResource, pipeline, relationshipId));
    }

    private void RaiseRelationshipDeletedEvent(IPipeline pipeline, RelationshipId relationshipId)
    {
        _messageSender.SendEventToSessionGroup(_sessionId, _relationshipEventsFactory.CreateRelationshipDeletedEvent(_modelResource, pipeline, relationshipId));
    }
}
