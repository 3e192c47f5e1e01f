/*
 * Imports cube relationship state into a pipeline and returns the resulting relationship state.
 */
namespace ObmeDor.Core.DomainModel.Pipelines;

public interface ICubeRelationshipImporter
{
    ICubeRelationshipState ImportRelationship(IPipeline pipeline, ICubeRelationshipState relationship);
}
