/*
 * Record holding a relationship candidate together with the staging tables that hold each side's
 * preview data. The second constructor copies all eight candidate values and adds the two table
 * ids. As a record, equality compares all ten values.
 */
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.Relational.Profiling;

/// <summary>
/// Shows, for example, "Orders.CustomerId -&gt; Customers.Id", using the columns' database names.
/// </summary>
[System.Diagnostics.DebuggerDisplay("{FromTableName}.{FromColumn.Name.Database} -> {ToTableName}.{ToColumn.Name.Database}")]
public record PreviewedRelationshipCandidate(
    IPipeline FromPipeline,
    string FromTableName,
    IColumn FromColumn,
    bool FromColumnIsKey,
    IPipeline ToPipeline,
    string ToTableName,
    IColumn ToColumn,
    bool ToColumnIsKey,
    ITableId FromPreviewStagingTableId,
    ITableId ToPreviewStagingTableId
)
{
    public PreviewedRelationshipCandidate(RelationshipCandidate candidate, ITableId fromPreviewStagingTableId, ITableId toPreviewStagingTableId)
        : this(candidate.FromPipeline, candidate.FromTableName, candidate.FromColumn, candidate.FromColumnIsKey, candidate.ToPipeline, candidate.ToTableName, candidate.ToColumn, candidate.ToColumnIsKey, fromPreviewStagingTableId, toPreviewStagingTableId) { }
}
