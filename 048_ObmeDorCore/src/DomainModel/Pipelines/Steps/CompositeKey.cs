/*
 * A composite key column name, its source column names, and a hash flag.
 */
using System.Collections.Generic;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps
{
	public record CompositeKey(
		string ColumnName,
		IReadOnlyList<string> KeyColumnNames,
		bool Hashed
	);
}
