/*
 * Updates one many-to-many relationship in a pipeline, setting either its relation-to-bridge
 * pipeline or its bridge pipeline by domain object id.
 */
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Steps;

namespace ObmeDor.UI.Commands.Pipeline
{
    public interface IManyToManyPipelineUpdater {
		void UpdateRelationToBridgePipeline(IPipeline pipeline, RelationshipId relationshipId, DomainObjectId relationToBridgePipelineId);
		void UpdateBridgePipeline(IPipeline pipeline, RelationshipId relationshipId, DomainObjectId bridgePipelineId);
    }
}
