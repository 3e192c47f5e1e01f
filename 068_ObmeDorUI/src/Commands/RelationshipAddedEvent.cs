/*
 * Model event marked for TypeScript use, announcing that a relationship was added to a pipeline;
 * it carries the pipeline and relationship IDs and passes the model resource ID to the base event.
 */
using System;
using ObmeDor.Core.DomainModel;
using ObmeDor.UI.Controllers.Helper;
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.UI.Commands
{
    [UsedInTypeScriptAttribute]
    public class RelationshipAddedEvent : ModelEvent
    {
        public RelationshipAddedEvent(Guid modelResourceId, DomainObjectId pipelineId, RelationshipId relationshipId)
            : base(modelResourceId)
        {
            PipelineId = pipelineId;
            RelationshipId = relationshipId;
        }

        public DomainObjectId PipelineId { get; private set; }
        public RelationshipId RelationshipId { get; private set; }
    }
}
