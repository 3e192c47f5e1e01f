using System;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Initialization;
using Pelvazo.Caching;
using Pelvazo.DependencyInjection;

namespace GarmeFen.Portal
{
    /// <summary>
    /// Runs an upgrader resolved in its own lifetime scope (disposed after); with
    /// <see cref="CacheType.NoResourceCache"/> the run uses the cache that keeps nothing depending on
    /// resources (CacheProvider.NoResourceCacheProvider, set at start), so no resource read half-way
    /// through an upgrade stays cached.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IScopedCacheUpgraderRunner) })]
    public class ScopedCacheUpgraderRunner : IScopedCacheUpgraderRunner
    {
        private readonly ILifetimeScope _scope;

        public ScopedCacheUpgraderRunner(ILifetimeScope scope)
        {
            _scope = scope;
        }

        public void Run<TUpgrader>(Action<TUpgrader> onUpgrade, CacheType cacheType)
            => Run<TUpgrader, bool>(u =>
                                    {
                                        onUpgrade(u);
                                        return true;
                                    }, cacheType);

        public TResult Run<TUpgrader, TResult>(Func<TUpgrader, TResult> onUpgrade, CacheType cacheType)
        {
            using (cacheType == CacheType.NoResourceCache ? CacheProvider.OverrideCacheProvider(CacheProvider.NoResourceCacheProvider) : null)
            using (var scope = _scope.BeginLifetimeScope())
                return onUpgrade(scope.Resolve<TUpgrader>());
        }
    }
}
