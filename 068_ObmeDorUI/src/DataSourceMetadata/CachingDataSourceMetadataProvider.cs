/*
 * Serves data source metadata through a shared cache keyed by package id and version. The uncached
 * provider is reached only through the factory handed to the cache.
 */
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using Pelvazo.DataSource.Api.Metadata.Model;
using ObmeDor.UI.DataSource.DataSourceProcess;

namespace ObmeDor.UI.DataSourceMetadata
{
    [SingleInstance(As = new[] { typeof(IDataSourceMetadataProvider) })]
    public class CachingDataSourceMetadataProvider : IDataSourceMetadataProvider
    {
        private readonly IUncachedDataSourceMetadataProvider _metadataProvider;
        private readonly DataSourceMetadataCache _cache;

        public CachingDataSourceMetadataProvider(
            IUncachedDataSourceMetadataProvider metadataProvider,
            DataSourceMetadataCache cache)
        {
            _metadataProvider = metadataProvider;
            _cache = cache;
        }

        public Task<IDataSourceMetadataModel> GetMetadata(
            DataSourcePackageName package,
            CancellationToken cancellationToken)
        {
            // The factory captures this call's package and cancellation token, and the cache
            // decides whether to run it.
            return _cache.GetOrAdd(
                key: CacheKey(package),
                () => _metadataProvider.GetMetadata(package, cancellationToken));
        }

        private static string CacheKey(DataSourcePackageName package)
        {
            // Both Id and Version go into the key, so each version of a package gets its own cache
            // entry.
            return $"dsMetadata;id:{package.Id};version:{package.Version}";
        }
    }

}
