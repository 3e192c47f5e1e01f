/*
 * Converts a detected relationship into relationship state for the domain model.
 */
namespace ObmeDor.Core.DomainModel.Pipelines;

public interface IDetectedToDomainRelationshipCreator
{
    IRelationshipState CreateRelationship(IDetectedRelationship detectedRelationship);
}
