/*
 * Returns a data-source loader for a given loader through a single lookup method.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

public interface ISourceLoaderProvider
{
    IFromDataSourceLoader GetSourceLoader(ILoader loader);
}
