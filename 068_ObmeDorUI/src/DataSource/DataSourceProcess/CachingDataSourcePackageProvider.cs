/*
 * Serves installed package paths for data sources and their metadata through a shared path cache.
 * A request goes to the uncached provider only when the cache decides to call the factory for that
 * key. Data source and metadata lookups use different key prefixes, so the same package name and
 * version keep their two paths apart.
 */
namespace ObmeDor.UI.DataSource.DataSourceProcess
{
    using global::NuGet;
    using Autofac.AttributeExtensions;
    using System.Threading;
    using System.Threading.Tasks;
    using ObmeDor.Core.Source;

    [SingleInstance(As = new[] { typeof(IDataSourcePackageProvider) })]
    public class CachingDataSourcePackageProvider : IDataSourcePackageProvider
    {
        private readonly IUncachedDataSourcePackageProvider packageProvider;
        private readonly DataSourcePackagePathCache cache;

        public CachingDataSourcePackageProvider(IUncachedDataSourcePackageProvider packageProvider, DataSourcePackagePathCache cache)
        {
            this.packageProvider = packageProvider;
            this.cache = cache;
        }

        public Task<PackagePath> GetInstalledPackage(DataSourcePackageName package, CancellationToken cancellationToken)
        {
            // The uncached call is passed as a lambda, not invoked here, so the cache decides
            // whether it runs. The lambda captures this caller's cancellation token.
            return this.cache.GetOrAdd(DataSourceCacheKey(package), () => this.packageProvider.GetInstalledPackage(package, cancellationToken));
        }

        public Task<PackagePath> GetInstalledMetadataPackage(DataSourcePackageName package, CancellationToken cancellationToken)
        {
            return this.cache.GetOrAdd(MetadataCacheKey(package), () => this.packageProvider.GetInstalledMetadataPackage(package, cancellationToken));
        }

        // Keys hold both id and version. For example, id Foo at version 1.2.0 gives
        // dsPackagePath;id:Foo;version:1.2.0, so each version of a package gets its own entry.
        private static string DataSourceCacheKey(DataSourcePackageName package) => $"dsPackagePath;id:{package.Id};version:{package.Version}";
        private static string MetadataCacheKey(DataSourcePackageName package) => $"dsMetadataPackagePath;id:{package.Id};version:{package.Version}";
    }
}
