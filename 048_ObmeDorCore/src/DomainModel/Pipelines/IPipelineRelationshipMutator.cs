/*
 * Edits a pipeline's relationships: adding cube or flexible relationships, adding a mapping or a
 * clause to the relationship given by RelationshipId, deleting one, or replacing one with a new
 * state. Each method takes the pipeline to change as its first argument.
 */
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;

namespace ObmeDor.Core.DomainModel.Pipelines
{
	public interface IPipelineRelationshipMutator
	{
		void AddCubeRelationship(IPipeline pipeline, ICubeRelationshipState relationship);

		void AddFlexibleRelationship(IPipeline pipeline, IFlexibleRelationshipState relationship);

		void AddMapping(IPipeline pipeline, RelationshipId id, ICubeRelationshipMapping newMapping);

		void AddClause(IPipeline pipeline, RelationshipId id, IRelationshipClauseState relationshipClause);

		void DeleteRelationship(IPipeline pipeline, RelationshipId id);

		void ReplaceWith(IPipeline pipeline, IFlexibleRelationshipState relationship);

		void ReplaceWith(IPipeline pipeline, ICubeRelationshipState relationship);
	}
}
