/*
 * Judges whether a loader's data always full loads.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

public interface ILoaderDataAlwaysFullLoadsJudge
{
    /// <summary>
    /// Returns a nullable bool, so callers must handle null.
    /// </summary>
    public bool? DataAlwaysFullLoads(ILoader loader);
}
