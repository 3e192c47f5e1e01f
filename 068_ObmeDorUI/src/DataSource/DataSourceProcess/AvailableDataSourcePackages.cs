/*
 * Looks up the newest versions of data source packages on NuGet feeds and turns each match into a
 * DataSourcePackageName. Each lookup first asks the constraints provider for a constraint, either
 * for one package or for all packages. It then passes that constraint and the cancellation token
 * to the latest-packages service, querying either the primary feeds or the hotfix feed. An empty
 * result only logs a warning. The single-package lookups keep the first match as a Maybe, while
 * the all-packages lookup returns every match.
 */
namespace ObmeDor.UI.DataSource.DataSourceProcess
{
    using Autofac.AttributeExtensions;
    using global::NuGet;
    using Serilog;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using Pelvazo.Collections;
    using ObmeDor.Core.Source;
    using ObmeDor.NuGet;
    using Pelvazo.Primitives;
    using ILatestAvailablePackages = ObmeDor.NuGet.ILatestAvailablePackages;
    using ILogger = Serilog.ILogger;

    /// <summary>
    /// Registered as one shared instance that is resolved through IAvailableDataSourcePackages; it
    /// holds nothing beyond its three injected services.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IAvailableDataSourcePackages) })]
    internal class AvailableDataSourcePackages : IAvailableDataSourcePackages
    {
        private ILatestAvailablePackages latestAvailablePackages;
        private IDataSourcePackageConstraintsProvider dataSourcePackageConstraintsProvider;
        private ILogger logger;

        public AvailableDataSourcePackages(
            ILatestAvailablePackages latestAvailablePackages,
            IDataSourcePackageConstraintsProvider dataSourcePackageConstraintsProvider,
            ILogger logger)
        {
            this.latestAvailablePackages = latestAvailablePackages;
            this.dataSourcePackageConstraintsProvider = dataSourcePackageConstraintsProvider;
            this.logger = logger;
        }

        public async Task<Maybe<DataSourcePackageName>> GetLatestFromPrimaryFeeds(DataSourcePackageId packageId, CancellationToken cancellationToken)
        {
            // The constraint narrows the feed query to this one package id.
            var packageConstraint = this.dataSourcePackageConstraintsProvider.GetConstraintForSpecificPackage(packageId);
            // ConfigureAwait(false) lets the continuation run off the caller's synchronization
            // context, such as the UI thread.
            var packages = await this.latestAvailablePackages.FindLatestPackages(
                    packageConstraint,
                    cancellationToken)
                .ConfigureAwait(false);
            // An empty result is not an error here: it is only logged, and the caller receives an
            // empty Maybe.
            if (packages.IsEmpty())
            {
                this.logger.Warning("Failed to find data sources matching {PackageId} in any of the repositories", packageId.Value);
            }

            // Only the first mapped package is kept, so if the service returns several, its
            // ordering decides which one wins.
            return packages.Select(pkg => new DataSourcePackageName(new DataSourcePackageId(pkg.Id), pkg.Version))
                .FirstOrNone();
        }

        public async Task<IEnumerable<DataSourcePackageName>> GetLatestFromPrimaryFeeds(CancellationToken cancellationToken)
        {
            // With no id to filter on, the constraint covers every data source package.
            var packagesConstraint = this.dataSourcePackageConstraintsProvider.GetConstraintForAllPackages();
            var packages = await this.latestAvailablePackages
                .FindLatestPackages(packagesConstraint, cancellationToken)
                .ConfigureAwait(false);

            if (packages.IsEmpty())
            {
                this.logger.Warning("Failed to find any data source packages from the hotfix feed");
            }

            // Select is deferred, so the mapping to DataSourcePackageName runs when the caller
            // enumerates the result, and an empty search yields an empty sequence.
            return packages.Select(pkg => new DataSourcePackageName(new DataSourcePackageId(pkg.Id), pkg.Version));
        }

        // Same flow as the single-package primary lookup, but only the hotfix feed is queried.
        public async Task<Maybe<DataSourcePackageName>> GetLatestHotfix(DataSourcePackageId packageId, CancellationToken cancellationToken)
        {
            var packageConstraint = this.dataSourcePackageConstraintsProvider.GetConstraintForSpecificPackage(packageId);
            var packages = await this.latestAvailablePackages.FindLatestPackagesOnHotFix(packageConstraint, cancellationToken)
                .ConfigureAwait(false);

            if (packages.IsEmpty())
            {
                this.logger.Warning("Failed to find data sources matching {PackageId} in the hotfix feed", packageId.Value);
            }

            return packages.Select(pkg => new DataSourcePackageName(new DataSourcePackageId(pkg.Id), pkg.Version))
                .FirstOrNone();
        }
    }
}
