/*
 * Judges whether a loader synchronizes deletes.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

public interface ILoaderSynchronizesDeletesJudge
{
    /// <summary>
    /// Returns a nullable bool, so callers must handle null.
    /// </summary>
    public bool? LoaderSynchronizesDeletes(ILoader loader);
}
