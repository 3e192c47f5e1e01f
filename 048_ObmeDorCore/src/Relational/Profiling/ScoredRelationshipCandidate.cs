/*
 * Wraps a profiled relationship candidate with its score; the endpoint properties forward to
 * Candidate, so the debugger display and callers read both ends directly.
 */
using System.Diagnostics;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.Core.Relational.Profiling;

/// <summary>
/// A profiled relationship candidate with the rollup score the scorer gave it.
/// </summary>
[DebuggerDisplay("{FromTableName}.{FromColumn.Name.Database} -> {ToTableName}.{ToColumn.Name.Database} ({Score})")]
public record ScoredRelationshipCandidate(ProfiledRelationshipCandidate Candidate, double Score)
{
    /// <summary>
    /// Each forward reads Candidate on every access, so the values always match it.
    /// </summary>
    public IPipeline FromPipeline => Candidate.FromPipeline;
    public string FromTableName => Candidate.FromTableName;
    public IColumn FromColumn => Candidate.FromColumn;
    public IPipeline ToPipeline => Candidate.ToPipeline;
    public string ToTableName => Candidate.ToTableName;
    public IColumn ToColumn => Candidate.ToColumn;
}
