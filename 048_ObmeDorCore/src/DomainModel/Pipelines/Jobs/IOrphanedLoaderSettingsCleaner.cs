/*
 * Removes the settings of the given loader that count as orphaned.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Jobs
{
    using Loaders;

    public interface IOrphanedLoaderSettingsCleaner
    {
        void RemoveOrphanedSettings(ILoader loader);
    }
}
