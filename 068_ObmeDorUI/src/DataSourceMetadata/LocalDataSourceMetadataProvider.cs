/*
 * Looks up the latest locally available version of one data source package and loads its metadata.
 * A constraint for the requested id drives the local search, the NuGet packages found are turned
 * into package names, and the batch metadata provider loads them. The result is the entry whose id
 * matches the request, or none.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using NuGet;
using Pelvazo.Collections;
using ObmeDor.Core.Source;
using ObmeDor.NuGet;
using ObmeDor.UI.DataSource;
using ObmeDor.UI.DataSource.DataSourceProcess;
using Pelvazo.Primitives;
using Pelvazo.Threading.Tasks;

namespace ObmeDor.UI.DataSourceMetadata
{
    [SingleInstance(As = new[] { typeof(ILocalDataSourceMetadataProvider) })]
    internal class LocalDataSourceMetadataProvider : ILocalDataSourceMetadataProvider
    {
        private readonly IDataSourcePackageNameWithMetadataProvider _dataSourcePackageNameWithMetadataProvider;
        private readonly ISearchesLocalPackages _localPackages;
        private readonly IDataSourcePackageConstraintsProvider _constraintsProvider;

        public LocalDataSourceMetadataProvider(
            IDataSourcePackageNameWithMetadataProvider dataSourcePackageNameWithMetadataProvider,
            ISearchesLocalPackages localPackages,
            IDataSourcePackageConstraintsProvider constraintsProvider)
        {
            _dataSourcePackageNameWithMetadataProvider = dataSourcePackageNameWithMetadataProvider;
            _localPackages = localPackages;
            _constraintsProvider = constraintsProvider;
        }

        public async Task<Maybe<DataSourcePackageNameWithMetadata>> GetPackageWithMetadata(
            DataSourcePackageId packageId,
            CancellationToken cancellationToken)
        {
            var constraint = _constraintsProvider.GetConstraintForSpecificPackage(packageId);

            // Select maps the search result through PackageNames once the search task completes,
            // so a single await yields the names.
            var latestPackages = await _localPackages
                .FindLatestPackages(constraint, cancellationToken)
                .Select(PackageNames)
                .ConfigureAwait(false);

            return (await _dataSourcePackageNameWithMetadataProvider
                    .GetPackagesWithMetadata(latestPackages, cancellationToken)
                    .ConfigureAwait(false))
                .FirstOrNone(p => p.Name.Id == packageId);
        }

        private static IEnumerable<DataSourcePackageName> PackageNames(IReadOnlyList<IPackage> packages)
        {
            // Each IPackage's id and version are copied into a DataSourcePackageName.
            return packages.Select(p => new DataSourcePackageName(new DataSourcePackageId(p.Id), p.Version));
        }
    }
}
