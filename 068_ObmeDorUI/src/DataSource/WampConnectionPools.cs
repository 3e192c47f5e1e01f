/*
 * Caches one WAMP connection pool for each combination of router host, package id and version,
 * processor architecture, data gateway id and UI culture. Each GetOrAdd takes a lock on its key.
 * It then sweeps away pools that have been idle for over a day with no loaned connections, and
 * returns the cached pool or creates a new one, stamping the access time. When every cached pool
 * of a package is swept and the clean-up switch is on, old versions of that package are
 * uninstalled in the background once the disposals finish. Disposing the cache disposes every
 * remaining pool.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using NuGet;
using Pelvazo.Collections;
using ObmeDor.Core.Source;
using ObmeDor.NuGet;
using ObmeDor.UI.DataSource.DataSourceProcess;
using Pelvazo.Pooling;
using Pelvazo.Threading;
using Pelvazo.Time;
using Pelvazo.Web.Core.WebFarm;

namespace ObmeDor.UI.DataSource
{
    [SingleInstance(As = new[] { typeof(IWampConnectionPools) })]
    public class WampConnectionPools : IAsyncDisposable, IDisposable, IWampConnectionPools
    {
        private readonly NamedLock _gate;
        private readonly ConcurrentDictionary<string, CachedPool> _connectionPools;
        private readonly IWampConnectionPoolFactory _poolFactory;
        private readonly IPackageCleaner _packageCleaner;
        private readonly IClock _clock;

        public WampConnectionPools(
            IWampConnectionPoolFactory poolFactory,
            IPackageCleaner packageCleaner,
            IClock clock)
        {
            _poolFactory = poolFactory;
            _packageCleaner = packageCleaner;
            _clock = clock;
            _gate = new NamedLock();
            _connectionPools = new ConcurrentDictionary<string, CachedPool>();
        }

        public IAsyncResourcePool<IWampConnection> GetOrAdd(
            IRouterConnectionInfoProvider routerConnectionInfoProvider,
            IDataSourceProcessConnectionInfo processConnectionInfo,
            CultureInfo dataSourceProcessUICulture)
        {
            string key = CreateKey(routerConnectionInfoProvider, processConnectionInfo, dataSourceProcessUICulture);

            // The sweep and the add-or-update both run while the lock for this key is held.
            using (_gate.Lock(key))
            {
                CleanUpOldPools();

                // A new key runs the factory. An existing key gets a record copy with a fresh
                // LastAccessed, and the copy holds the same pool instance.
                return _connectionPools.AddOrUpdate(
                    key: key,
                    addValueFactory: k => CreateNewPool(k, processConnectionInfo, dataSourceProcessUICulture),
                    updateValueFactory: (_, pool) => pool with { LastAccessed = _clock.UtcNow }).Value;
            }
        }

        private CachedPool CreateNewPool(
            string key,
            IDataSourceProcessConnectionInfo processConnectionInfo,
            CultureInfo dataSourceProcessUICulture)
        {
            return new CachedPool(
                key,
                processConnectionInfo.DataSource,
                _poolFactory.CreatePool(processConnectionInfo, dataSourceProcessUICulture),
                _clock.UtcNow);
        }

        public void SetIdleCleanupDelay(TimeSpan? value)
        {
            // Only pools cached right now receive the value; pools created later do not.
            _connectionPools.Values.ForEach(p => p.Value.IdleCleanupDelay = value);
        }

        private static string CreateKey(
            IRouterConnectionInfoProvider routerConnectionInfoProvider,
            IDataSourceProcessConnectionInfo processConnectionInfo,
            CultureInfo dataSourceProcessUICulture)
        {
            // A missing gateway id becomes an empty string, so the key keeps all six parts. For
            // example, host h, package P 1.0 and culture en-US with no gateway give
            // "h#P-1.0#{arch}##en-US".
            var dataGatewayId = processConnectionInfo.DataGatewayId.Select(d => d.ToString()).Or(String.Empty);
            string requestedHost = routerConnectionInfoProvider.RouterUri.OriginalString;
            DataSourcePackageName requestedDataSource = processConnectionInfo.DataSource;

            return String.Format(
                "{0}#{1}-{2}#{3}#{4}#{5}",
                requestedHost,
                requestedDataSource.Id,
                requestedDataSource.Version,
                processConnectionInfo.ProcessorArchitecture,
                dataGatewayId,
                dataSourceProcessUICulture.Name);
        }

        private void CleanUpOldPools()
        {
            DateTime expiredTime = _clock.UtcNow - TimeSpan.FromDays(1);

            // Grouping by id rather than version puts all versions of a package into one decision.
            _connectionPools.Values
                .GroupBy(pool => pool.PackageName.Id)
                .ForEach(poolsByPackage =>
                {
                    CleanUpPools(poolsByPackage.Key, poolsByPackage.ToList(), expiredTime);
                });
        }

        private void CleanUpPools(string dataSourceId, IReadOnlyList<CachedPool> pools, DateTime expiredTime)
        {
            // Old pools that still have loaned connections are kept. ToList makes removal and
            // disposal start now.
            List<ValueTask> poolsToDelete = pools
                .Where(p => p.LastAccessed < expiredTime)
                .Where(p => p.Value.LoanedResourceCount == 0)
                .Select(p => p.CacheKey)
                .Select(StartDisposingPool)
                .ToList();

            // With pools for P 1.0 and 2.0 where only 1.0 qualifies, 1 of 2 is removed, so nothing
            // is uninstalled.
            if (ModellerSwitch.NugetPackageCleanUp.Enabled && poolsToDelete.Count == pools.Count)
            {
                // Not awaited, so GetOrAdd returns without waiting for the disposal or the
                // uninstall.
                Task.Run(() => UninstallOldPackages(dataSourceId, poolsToDelete));
            }
        }

        private ValueTask StartDisposingPool(string key)
        {
            // A key that is already removed still yields a completed task, so it counts toward the
            // total.
            if (!_connectionPools.TryRemove(key, out var pool))
                return new ValueTask(Task.CompletedTask);
            return pool.Value.DisposeAsync();
        }

        private async Task UninstallOldPackages(string dataSourceId, IReadOnlyList<ValueTask> poolDisposeTasks)
        {
            // Packages are uninstalled only after their pools have finished disposing, and each
            // ValueTask is consumed exactly once through AsTask.
            await Task.WhenAll(poolDisposeTasks.Select(task => task.AsTask()));
            await _packageCleaner.UninstallOldVersionsOfPackage(dataSourceId, default);
        }

        public async ValueTask DisposeAsync()
        {
            // Pools are disposed concurrently, and the dictionary keeps its entries.
            await Task.WhenAll(_connectionPools.Values.Select(p => p.Value.DisposeAsync().AsTask())).ConfigureAwait(false);
        }

        public void Dispose()
        {
            // Blocks on the async path, so both dispose routes share one behaviour.
            DisposeAsync().AsTask().GetAwaiter().GetResult();
        }

        // LastAccessed is changed only through `with` copies that replace the dictionary entry.
        private record CachedPool(string CacheKey, IPackageName PackageName, IAsyncResourcePool<IWampConnection> Value, DateTime LastAccessed)
        {
            /// <summary>
            /// Redeclared get-only, so `with` cannot set Value; it copies the existing pool across.
            /// </summary>
            public IAsyncResourcePool<IWampConnection> Value { get; } = Value;
        }

    }
}
