using System.Diagnostics;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.Core.Relational.Profiling;

/// <summary>
/// A possible link from a column of one pipeline (the foreign key side) to a column of another
/// (the primary key side), with each side's table name and whether the column is a key.
/// </summary>
[DebuggerDisplay("{FromTableName}.{FromColumn.Name.Database} -> {ToTableName}.{ToColumn.Name.Database}")]
public record RelationshipCandidate(
    IPipeline FromPipeline,
    string FromTableName,
    IColumn FromColumn,
    bool FromColumnIsKey,
    IPipeline ToPipeline,
    string ToTableName,
    IColumn ToColumn,
    bool ToColumnIsKey);
