/*
 * Makes the column names of a pipeline loaded from a data source valid and unique.
 */
using ObmeDor.Core.DomainModel.Pipelines.Loaders;

namespace ObmeDor.Core.DomainModel.Pipelines
{
	public interface ISourceColumnNameSanitizer
	{
		void EnsureColumnNamesValidAndUnique(IPipeline<IFromDataSourceLoader> pipeline);
	}
}
