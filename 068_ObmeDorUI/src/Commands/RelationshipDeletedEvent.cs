/*
 * Event data for a deleted relationship. The model resource id goes to the base event, and the
 * pipeline and relationship ids are kept in properties that can only be set within the class.
 */
using System;
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.UI.Controllers.Helper;

namespace ObmeDor.UI.Commands;

[UsedInTypeScript]
public class RelationshipDeletedEvent : ModelEvent
{
    public RelationshipDeletedEvent(Guid modelResourceId, DomainObjectId pipelineId, RelationshipId relationshipId) : base(modelResourceId)
    {
        PipelineId = pipelineId;
        RelationshipId = relationshipId;
    }
    public DomainObjectId PipelineId { get; private set; }
    public RelationshipId RelationshipId { get; private set; }
}
