/*
 * Builds a relationship candidate scorer from the given relationship detection options.
 */
namespace ObmeDor.Core.Relational.Profiling;

internal interface IRelationshipCandidateScorerFactory
{
	IRelationshipCandidateScorer Create(RelationshipDetectionOptions relationshipDetectionOptions);
}
