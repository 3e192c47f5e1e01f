/*
 * A data entry loader supports incremental loading only when it has at least one key.
 */
using System.Linq;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

public static class FromDataEntryLoaderExtensions
{
	public static bool KeysSupportIncremental(
		this IFromDataEntryLoader loader)
	{
		return loader.Keys.Any();
	}
}
