/*
 * Assigns a numeric score to one key candidate paired with its profiled data.
 */
using Serilog;

namespace ObmeDor.Core.Relational.Profiling
{
	public interface IKeyCandidateScorer
	{
		IScoredColumn ScoreCandidate(IColumnWithDataInfo candidate);
	}
}
