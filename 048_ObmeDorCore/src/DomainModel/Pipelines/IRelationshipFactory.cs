/*
 * Creates cube, many-to-many and reference relationship states for a given id. One cube overload
 * also takes the pipeline that serves as the primary key.
 */
namespace ObmeDor.Core.DomainModel.Pipelines
{
	public interface IRelationshipFactory
	{
		ICubeRelationshipState CreateCubeRelationship(RelationshipId relationshipId);

		ICubeRelationshipState CreateCubeRelationship(RelationshipId relationshipId, IPipeline primaryKey);

		IManyToManyRelationshipState CreateManyToManyRelationship(RelationshipId relationshipId);

		IReferenceRelationshipState CreateReferenceRelationship(RelationshipId relationshipId);
	}
}
