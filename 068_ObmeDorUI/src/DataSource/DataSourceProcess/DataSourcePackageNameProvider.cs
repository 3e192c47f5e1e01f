/*
 * Finds the latest package name for a data source package id by asking the NuGet-based provider,
 * with retries. When ProcessPackageNameCache.Cache is set, lookups go through it keyed by package
 * id. Without it, every call does its own retrying lookup.
 */
namespace ObmeDor.UI.DataSource.DataSourceProcess
{
    using System;
    using System.Reactive.Threading.Tasks;
    using System.Threading;
    using System.Threading.Tasks;
    using Autofac.AttributeExtensions;
    using ObmeDor.Core.Source;
    using Pelvazo.Caching;
    using Pelvazo.Logging;
    using Pelvazo.Threading.Tasks;
    using Pelvazo.Utilities;

    [SingleInstance(As = new[] { typeof(IDataSourcePackageNameProvider) })]
    internal class DataSourcePackageNameProvider : IDataSourcePackageNameProvider
    {
        private readonly NugetDataSourcePackageNameProvider inner;
        private readonly ICacheProvider cache;
        private readonly IDelayer delayer;
        private readonly Serilog.ILogger logger;

        public DataSourcePackageNameProvider(NugetDataSourcePackageNameProvider inner, ICacheProvider cache, IDelayer delayer, Serilog.ILogger logger)
        {
            this.inner = inner;
            this.cache = cache;
            this.delayer = delayer;
            this.logger = logger;
        }

        public Task<DataSourcePackageName> GetLatest(DataSourcePackageId packageId, CancellationToken cancellationToken)
        {
            var packageNameCache = ProcessPackageNameCache.Cache;
            // Cache is read once into a local, so the null check and the use see the same
            // instance.
            return packageNameCache is null ? 
                GetLatestWithRetries(packageId, cancellationToken) : 
                packageNameCache.GetOrAdd(packageId, GetLatestWithRetries).SoftCancel(cancellationToken);
        }

        private Task<DataSourcePackageName> GetLatestWithRetries(DataSourcePackageId packageId, CancellationToken cancellationToken)
        {
            return Configure
                .Retry
                .When(
                    e =>
                    {
                        // Only DataSourcePackageNotFoundException is retried. Any other exception
                        // ends the retry loop at once.
                        if (!(e is DataSourcePackageNotFoundException))
                        {
                            return false;
                        }

                        // Before retrying a not-found error, the shared external-services cache
                        // entry is removed, so the next attempt cannot reuse what was cached under
                        // that key.
                        cache.Shared.Remove(CacheDependencies.ExternalServicesKey);
                        return true;
                    })
                .GiveUpAndThrowLastAfter(5)
                .Delay(TimeSpan.FromSeconds(10), delayer)
                .LogTo(logger)
                .CancelOn(cancellationToken)
                .Run(ct => inner.GetLatest(packageId, ct));
        }
    }
}
