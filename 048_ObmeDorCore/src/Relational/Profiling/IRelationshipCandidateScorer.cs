/*
 * Scores profiled relationship candidates under RelationshipDetectionOptions; it is the step that
 * follows profiling among this namespace's candidate types.
 */
using Serilog;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using System.Collections.Generic;
using ObmeDor.Core.DataSources;

namespace ObmeDor.Core.Relational.Profiling
{
	internal interface IRelationshipCandidateScorer
	{
		IEnumerable<ScoredRelationshipCandidate> ScoreCandidates(IEnumerable<ProfiledRelationshipCandidate> candidates, RelationshipDetectionOptions options);
	}
}
