/*
 * Extends a relationship candidate with column data profiles for both ends, whether both are in a
 * primary key, and an intersection count.
 */
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.Relational.Profiling;

public interface IProfiledRelationshipCandidate : IRelationshipCandidate
{
	IColumnDataInfo FromProfile { get; }

	IColumnDataInfo ToProfile { get; }

	bool BothInPrimaryKey { get; }

	long IntersectionsCount { get; }
}
