/*
 * Creates relationship added, changed and deleted events. All three methods take the same inputs:
 * the model resource, the pipeline and the relationship id. Callers pick the method that matches
 * the kind of change.
 */
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.UI.Commands;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Jobs
{
    public interface IRelationshipEventsFactory
    {
        RelationshipAddedEvent CreateRelationshipAddedEvent(IModelResource modelResource, IPipeline pipeline,
            RelationshipId relationshipId);

        RelationshipChangedEvent CreateRelationshipChangedEvent(IModelResource modelResource, IPipeline pipeline,
            RelationshipId relationshipId);

        RelationshipDeletedEvent CreateRelationshipDeletedEvent(IModelResource modelResource, IPipeline pipeline,
            RelationshipId relationshipId);
    }
}
