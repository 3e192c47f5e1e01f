/*
 * Imports relationship states for one date column of a foreign-key pipeline and returns them as a
 * read-only list.
 */
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using System.Collections.Generic;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.Relational.Profiling
{
	public interface IDateRelationshipImporter
	{
		IReadOnlyList<IRelationshipState> ImportForColumn(IPipeline fkPipeline, ColumnId dateColumn);
	}
}
