/*
 * Sets the primary key pipeline of one relationship in a pipeline, by domain object id.
 */
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.UI.Commands.Pipeline
{
    public interface IRelationshipPrimaryKeyIdUpdater {
        void UpdatePrimaryKeyPipeline(IPipeline pipeline, RelationshipId relationshipId, DomainObjectId primaryKeyId);
    }
}
