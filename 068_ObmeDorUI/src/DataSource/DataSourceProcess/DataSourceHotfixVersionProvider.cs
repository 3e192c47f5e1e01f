/*
 * Reads and records an allowed hotfix version for each data source package, kept as a dictionary
 * inside a system setting. Both operations take the same lock, so AddHotfix's read, copy, change
 * and save never interleaves with another call on the shared instance.
 */
namespace ObmeDor.UI.DataSource.DataSourceProcess
{
    using System.Linq;
    using Autofac.AttributeExtensions;
    using global::NuGet;
    using ObmeDor.Core.Source;
    using GarmeFen.Core.Settings.New;
    using Pelvazo.Collections;

    [SingleInstance(As = new[] { typeof(IDataSourceHotfixVersionProvider) })]
    public class DataSourceHotfixVersionProvider : IDataSourceHotfixVersionProvider
    {
        private readonly ISystemSettingsStore settingsStore;
        private readonly DataSourceHotfixVersion dataSourceHotfixVersion;
        private readonly object _lock;

        public DataSourceHotfixVersionProvider(ISystemSettingsStore settingsStore, DataSourceHotfixVersion dataSourceHotfixVersion)
        {
            this.settingsStore = settingsStore;
            this.dataSourceHotfixVersion = dataSourceHotfixVersion;
            _lock = new object();
        }

        public SemanticVersion GetAllowedHotfixVersion(DataSourcePackageId dataSourcePackageId)
        {
            lock (_lock)
            {
                // A package with no entry gives null. Otherwise the stored System.Version is
                // turned into a NuGet SemanticVersion.
                return dataSourceHotfixVersion.Value.TryGetValue(dataSourcePackageId, out var version) ? new SemanticVersion(version) : null;
            }
        }

        public void AddHotfix(DataSourcePackageId packageId, System.Version version)
        {
            lock (_lock)
            {
                // The current dictionary is copied, changed and written back whole. A package
                // already present has its version replaced, and a new one is added.
                var dataSourceFixVersions = dataSourceHotfixVersion.Value.ToDictionary();
                dataSourceFixVersions[packageId] = version;

                settingsStore.ChangeSettings(writer => writer.Set(dataSourceHotfixVersion, dataSourceFixVersions));
            }
        }
    }
}
