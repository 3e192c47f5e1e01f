/*
 * Turns cube relationship state into a live ICubeRelationship, using the supplied pipeline
 * reference factory.
 */
namespace ObmeDor.Core.DomainModel.Pipelines;

public interface ICubeRelationshipHydrater
{
    ICubeRelationship Hydrate(ICubeRelationshipState state, IPipelineReferenceFactory pipelineReferenceFactory);
}
