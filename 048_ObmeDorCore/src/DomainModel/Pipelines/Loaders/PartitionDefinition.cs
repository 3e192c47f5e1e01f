/*
 * Partition description: column name, optional start and end bounds, and a period-spanning flag.
 */
using System;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders
{
	public record PartitionDefinition(
		string ColumnName,
		DateTime? Start,
		DateTime? End,
		bool SpansPeriods);
}
