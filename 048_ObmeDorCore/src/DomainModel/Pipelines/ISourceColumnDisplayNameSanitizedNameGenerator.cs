/*
 * Produces sanitized display names for a data-source loader's columns, keyed by column id.
 */
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using System.Collections.Generic;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines
{
	public interface ISourceColumnDisplayNameSanitizedNameGenerator
	{
		IDictionary<ColumnId, DisplayName> GeneratorSanitizedColumnDisplayNames(IFromDataSourceLoader loader);
	}
}
