/*
 * Picks which version of a data source package to use. It first fetches the latest version from
 * the primary feeds and throws DataSourcePackageNotFoundException if nothing with that id comes
 * back. It then compares the result with the allowed hotfix version reported by the hotfix version
 * provider. The hotfix version is used whenever one exists and the feed version is not strictly
 * newer.
 */
#nullable enable

namespace ObmeDor.UI.DataSource.DataSourceProcess
{
    using Autofac.AttributeExtensions;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using ObmeDor.Core.Source;

    [SingleInstance]
    public class NugetDataSourcePackageNameProvider
    {
        private IAvailableDataSourcePackages availableDataSourcePackages;
        private IDataSourceHotfixVersionProvider dataSourceHotfixVersionProvider;

        public NugetDataSourcePackageNameProvider(
            IAvailableDataSourcePackages availableDataSourcePackages,
            IDataSourceHotfixVersionProvider dataSourceHotfixVersionProvider)
        {
            this.availableDataSourcePackages = availableDataSourcePackages;
            this.dataSourceHotfixVersionProvider = dataSourceHotfixVersionProvider;
        }

        public async Task<DataSourcePackageName> GetLatest(DataSourcePackageId packageId, CancellationToken cancellationToken)
        {
            var remotePackageOption = await this.availableDataSourcePackages.GetLatestFromPrimaryFeeds(packageId, cancellationToken)
                .ConfigureAwait(false);
            // The Maybe is read as a sequence, and the id is checked again so that a result
            // carrying a different id also counts as not found.
            var remotePackageName = remotePackageOption.FirstOrDefault(pkg => pkg.Id == packageId)
                                    ?? throw new DataSourcePackageNotFoundException(packageId);

            var hotfixVersion = this.dataSourceHotfixVersionProvider.GetAllowedHotfixVersion(packageId);

            // For example, a feed version of 2.1.0 against hotfix 2.0.5 returns the feed package,
            // while a feed version of 2.0.5 against hotfix 2.0.5 falls through to the hotfix.
            if (hotfixVersion == null || remotePackageName.Version > hotfixVersion)
            {
                return remotePackageName;
            }

            // The name is built from the requested id and the hotfix version alone; no feed is
            // queried for that version here.
            return new DataSourcePackageName(packageId, hotfixVersion);
        }
    }
}
