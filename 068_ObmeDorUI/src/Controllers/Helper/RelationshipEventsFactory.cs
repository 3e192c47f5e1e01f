/*
 * Builds the added, changed and deleted relationship event commands, each from a model resource's
 * Id, a pipeline's Id and a relationship id. The three methods differ only in the event type they
 * construct. The attribute registers the class as a single instance exposed as
 * IRelationshipEventsFactory.
 */
using ObmeDor.UI.Jobs;
using Core = ObmeDor.Core;
using UI = ObmeDor.UI;
using Autofac;
using Autofac.AttributeExtensions;

namespace ObmeDor.UI.Controllers.Helper {
    [SingleInstance(As = new System.Type[] { typeof(IRelationshipEventsFactory) })]
    class RelationshipEventsFactory: IRelationshipEventsFactory {
        public UI.Commands.RelationshipAddedEvent CreateRelationshipAddedEvent(UI.Resources.IModelResource modelResource, Core.DomainModel.Pipelines.IPipeline pipeline, Core.DomainModel.Pipelines.RelationshipId relationshipId) {
            // The event is given only the two Ids and the relationship id, not the resource or
            // pipeline objects themselves.
            return new UI.Commands.RelationshipAddedEvent(modelResource.Id, pipeline.Id, relationshipId);
        }

        public UI.Commands.RelationshipChangedEvent CreateRelationshipChangedEvent(UI.Resources.IModelResource modelResource, Core.DomainModel.Pipelines.IPipeline pipeline, Core.DomainModel.Pipelines.RelationshipId relationshipId) {
            return new UI.Commands.RelationshipChangedEvent(modelResource.Id, pipeline.Id, relationshipId);
        }

        public UI.Commands.RelationshipDeletedEvent CreateRelationshipDeletedEvent(UI.Resources.IModelResource modelResource, Core.DomainModel.Pipelines.IPipeline pipeline, Core.DomainModel.Pipelines.RelationshipId relationshipId) {
            return new UI.Commands.RelationshipDeletedEvent(modelResource.Id, pipeline.Id, relationshipId);
        }
    }
}
