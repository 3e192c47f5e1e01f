/*
 * Imports flexible relationship state into a pipeline and returns the resulting relationship
 * state.
 */
namespace ObmeDor.Core.DomainModel.Pipelines;

public interface IFlexibleRelationshipImporter
{
    IFlexibleRelationshipState ImportRelationship(IPipeline pipeline, IFlexibleRelationshipState relationship);
}
