/*
 * Base last known relationship state: a reference to the primary key pipeline plus a name.
 */
namespace ObmeDor.Core.DomainModel.Pipelines;

public interface ILastKnownRelationshipState
{
    IPipelineReferenceState PrimaryKey { get; }
    string Name { get; }
}
