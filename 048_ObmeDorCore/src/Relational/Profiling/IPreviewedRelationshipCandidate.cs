/*
 * Extends a relationship candidate with the preview staging table ids for both its from and to
 * ends.
 */
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.Relational.Profiling;

public interface IPreviewedRelationshipCandidate : IRelationshipCandidate
{
	ITableId FromPreviewStagingTableId { get; }

	ITableId ToPreviewStagingTableId { get; }
}
