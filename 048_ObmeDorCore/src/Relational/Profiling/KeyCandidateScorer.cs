using System;

namespace ObmeDor.Core.Relational.Profiling;

/// <summary>
/// Scores a <see cref="IColumnWithDataInfo" /> to determine whether it contains enough distinct unique values for it to be used as a key
/// </summary>
internal class KeyCandidateScorer : IKeyCandidateScorer
{
    private uint _minRows;

    public KeyCandidateScorer(uint minRows)
    {
        _minRows = minRows;
    }

    public IScoredColumn ScoreCandidate(IColumnWithDataInfo candidate)
    {
        if (candidate.DataInfo == null)
            throw new ArgumentException("A column must be profiled before it can be scored as a key candidate");

        return Score(candidate);
    }

    private IScoredColumn Score(IColumnWithDataInfo candidate)
    {
        // Binary score: any null, any duplicate, or too few rows gives 0. For example, 100 rows
        // with 100 distinct values and no nulls gives 1.0, while 99 distinct gives 0.
        if (candidate.DataInfo.NullCount > 0 ||
            candidate.DataInfo.DistinctCount < candidate.DataInfo.RowsCount ||
            candidate.DataInfo.RowsCount < _minRows)
            return new ScoredColumn(candidate, 0);

        return new ScoredColumn(candidate, 1.0);
    }
}
