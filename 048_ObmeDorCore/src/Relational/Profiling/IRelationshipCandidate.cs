/*
 * Describes a possible link between two columns: the from and to sides each carry a pipeline id, a
 * table name, a column and whether that column is a key.
 */
using ObmeDor.Core.DomainModel;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.Relational.Profiling;

public interface IRelationshipCandidate
{
	DomainObjectId FromPipelineId { get; }

	string FromTableName { get; }

	IColumn From { get; }

	bool FromIsKey { get; }

	IColumn To { get; }

	bool ToIsKey { get; }

	DomainObjectId ToPipelineId { get; }

	string ToTableName { get; }
}
