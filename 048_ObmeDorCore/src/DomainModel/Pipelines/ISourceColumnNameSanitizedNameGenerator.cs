/*
 * Produces sanitized database object names for a data-source loader's columns, keyed by column id.
 */
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using System.Collections.Generic;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines
{
	public interface ISourceColumnNameSanitizedNameGenerator
	{
		IDictionary<ColumnId, IDatabaseObjectName> GenerateSanitizedColumnNames(IFromDataSourceLoader loader);
	}
}
