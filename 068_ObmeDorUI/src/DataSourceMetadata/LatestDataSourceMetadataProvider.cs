/*
 * Resolves metadata for the newest version of a data source package. The package name provider
 * picks the latest version, then the metadata provider loads that version's metadata. A second
 * path lists the latest packages from the primary feeds and passes them to the name-with-metadata
 * provider for a batch load. The synchronous GetMetadata blocks on the async path.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using Serilog;
using Pelvazo.DataSource.Api.Metadata.Model;
using Pelvazo.Logging;
using ObmeDor.Core.Source;
using ObmeDor.UI.DataSource.DataSourceProcess;

namespace ObmeDor.UI.DataSourceMetadata
{
    [SingleInstance(As = new[] { typeof(ILatestDataSourceMetadataProvider) })]
    public class LatestDataSourceMetadataProvider : ILatestDataSourceMetadataProvider
    {
        private readonly IDataSourcePackageNameProvider _dataSourcePackageNameProvider;
        private readonly IDataSourceMetadataProvider _metadataProvider;
        private readonly IAvailableDataSourcePackages _availableDataSourcePackages;
        private readonly IDataSourcePackageNameWithMetadataProvider _packageNameWithMetadataProvider;

        public LatestDataSourceMetadataProvider(
            IDataSourcePackageNameProvider dataSourcePackageNameProvider,
            IDataSourceMetadataProvider metadataProvider,
            IAvailableDataSourcePackages availableDataSourcePackages, IDataSourcePackageNameWithMetadataProvider dataSourcePackageNameWithMetadataProvider)
        {
            _dataSourcePackageNameProvider = dataSourcePackageNameProvider;
            _metadataProvider = metadataProvider;
            _availableDataSourcePackages = availableDataSourcePackages;
            _packageNameWithMetadataProvider = dataSourcePackageNameWithMetadataProvider;
        }

        public IDataSourceMetadataModel GetMetadata(DataSourcePackageId dataSourcePackageId, CancellationToken cancellationToken)
        {
            // Blocks the calling thread until the async lookup finishes. The awaits inside use
            // ConfigureAwait(false), so their continuations don't need the blocked thread's
            // synchronization context.
            return GetMetadataAsync(dataSourcePackageId, cancellationToken).ConfigureAwait(false).GetAwaiter().GetResult();
        }

        public async Task<IDataSourceMetadataModel> GetMetadataAsync(DataSourcePackageId dataSourcePackageId, CancellationToken cancellationToken)
        {
            // The timing scope covers both steps, version resolution and metadata load, and ends
            // when the block exits.
            using(Log.Logger.WithTiming(l => l.Debug("Getting metadata for {DataSourcePackageId}", dataSourcePackageId)))
            {
                var package = await _dataSourcePackageNameProvider.GetLatest(dataSourcePackageId, cancellationToken).ConfigureAwait(false);
                return await _metadataProvider.GetMetadata(package, cancellationToken).ConfigureAwait(false);
            }
        }

        public async Task<IEnumerable<DataSourcePackageNameWithMetadata>> GetPackagesWithMetadataAsync(
            CancellationToken cancellationToken)
        {
            // Packages come only from the primary feeds, each at its latest version.
            var packageNames = await _availableDataSourcePackages.GetLatestFromPrimaryFeeds(cancellationToken)
                .ConfigureAwait(false);
            return await _packageNameWithMetadataProvider
                .GetPackagesWithMetadata(packageNames, cancellationToken)
                .ConfigureAwait(false);
        }
    }
}
