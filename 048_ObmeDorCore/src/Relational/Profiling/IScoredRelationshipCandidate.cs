/*
 * A relationship candidate that also carries a numeric score as a double.
 */
namespace ObmeDor.Core.Relational.Profiling;

public interface IScoredRelationshipCandidate : IRelationshipCandidate
{
	double Score { get; }
}
