/*
 * Clears shared cache entries by area, driven by service-bus events. Clear only broadcasts a
 * CacheInvalidatedEvent. The entries go away when Handle receives that event and calls ClearCache.
 * OnNext, called as a database-configured observer, clears every area at once. ClearCache maps
 * each CacheArea to one key removed from cache.Shared, and All walks through every other value.
 */
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core;
using Pelvazo.Caching;
using Pelvazo.Collections;
using Pelvazo.ServiceBus.Api;

namespace GarmeFen.Portal.Helpers
{
    [SingleInstance(As = new[] { typeof(IBusEventListener<ICacheInvalidatedEvent>), 
                                 typeof(IPortalCacheClearingService),
                                 typeof(IDatabaseConfiguredObserver) })]
    public class PortalCacheClearingService : IBusEventListener<ICacheInvalidatedEvent>, IPortalCacheClearingService, IDatabaseConfiguredObserver
    {
        private ICacheProvider cache;
        private readonly IServiceBus serviceBus;

        // Both dependencies come from the container. One single instance is registered behind all
        // three interfaces, so the bus listener, the clearing service and the observer use the
        // same cache.
        public PortalCacheClearingService(ICacheProvider cache, IServiceBus serviceBus)
        {
            this.cache = cache;
            this.serviceBus = serviceBus;
        }

        // Nothing is removed here. This instance's cache is cleared only if Handle receives the
        // broadcast event.
        public void Clear(CacheArea area)
        {
            var invalidationEvent = new CacheInvalidatedEvent{CacheArea = area};
            serviceBus.Broadcast(invalidationEvent);
        }

        public void Handle(ICacheInvalidatedEvent cacheInvalidated)
        {
            ClearCache(cacheInvalidated.CacheArea);
        }

        // Runs ClearCache for All, which covers every area that has a case below.
        public void OnNext()
        {
            ClearCache(CacheArea.All);
        }

        private void ClearCache(CacheArea cacheArea)
        {
            // An area with no case here falls through, and nothing is removed.
            switch (cacheArea)
            {
                case CacheArea.All:
                    // All is left out of its own expansion, or ClearCache(All) would call itself
                    // forever. Each other value goes back through this switch. A value added to
                    // CacheArea is therefore cleared only once it gets its own case.
                    foreach (var enumSubValue in EnumExtensions.AllEnumValuesAsT<CacheArea>().Except(new[] { CacheArea.All }))
                    {
                        ClearCache(enumSubValue);
                    }
                    break;

                case CacheArea.ActiveDirectory:
                    cache.Shared.Remove(CacheDependencies.ActiveDirectoryKey);
                    break;

                case CacheArea.BackgroundTasks:
                    cache.Shared.Remove(CacheDependencies.BackgroundTasksKey);
                    break;

                case CacheArea.Cube:
                    cache.Shared.Remove(CacheDependencies.CubeKey);
                    break;

                case CacheArea.Database:
                    cache.Shared.Remove(CacheDependencies.DatabaseKey);
                    break;

                case CacheArea.ExternalServices:
                    cache.Shared.Remove(CacheDependencies.ExternalServicesKey);
                    break;

                case CacheArea.Language:
                    cache.Shared.Remove(CacheDependencies.LanguageKey);
                    break;

                case CacheArea.License:
                    cache.Shared.Remove(CacheDependencies.LicenseKey);
                    break;

                case CacheArea.Manual:
                    cache.Shared.Remove(CacheDependencies.ManualKey);
                    break;

                case CacheArea.OnlineContent:
                    cache.Shared.Remove(CacheDependencies.OnlineContentKey);
                    break;

                case CacheArea.Resource:
                    cache.Shared.Remove(CacheDependencies.ResourceKey);
                    break;

                case CacheArea.Security:
                    cache.Shared.Remove(CacheDependencies.SecurityKey);
                    break;

                case CacheArea.Theme:
                    cache.Shared.Remove(CacheDependencies.ThemeKey);
                    break;

                case CacheArea.UserCache:
                    cache.Shared.Remove(CacheDependencies.UserCacheKey);
                    break;

                case CacheArea.UserProfile:
                    cache.Shared.Remove(CacheDependencies.UserProfileKey);
                    break;
            }
        }
    }
}
