/*
 * Turns many-to-many relationship state into a live IManyToManyRelationship, using a pipeline
 * reference factory.
 */
namespace ObmeDor.Core.DomainModel.Pipelines;

public interface IManyToManyRelationshipHydrater
{
    IManyToManyRelationship Hydrate(IManyToManyRelationshipState manyToManyRelationshipState, IPipelineReferenceFactory pipelineReferenceFactory);
}
