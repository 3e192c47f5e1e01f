/*
 * Names a pipeline together with the ids of the columns to check for date relationships.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.Core.Relational.Profiling
{
	public interface IDateRelationshipDetectionCandidate
	{
		IPipeline Pipeline { get; }
		IReadOnlyList<ColumnId> ColumnIds { get; }
	}
}
