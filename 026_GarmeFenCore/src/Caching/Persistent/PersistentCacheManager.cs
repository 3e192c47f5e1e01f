/*
 * Wraps a single CacheManager cache whose only handle is SqlCacheHandle, so stored items go
 * through the injected ICacheRepository as JSON. Every public method forwards straight to that
 * cache, and Dispose releases it.
 */
using Autofac.AttributeExtensions;
using Newtonsoft.Json;
using Serilog;
using Guid = System.Guid;

namespace GarmeFen.Core.Caching.Persistent
{
    [SingleInstance(As = new[] { typeof(IPersistentCacheManager) })]
    public class PersistentCacheManager : IPersistentCacheManager, System.IDisposable
    {
        private readonly CacheManager.Core.ICacheManager<object> _cacheManager;

        public PersistentCacheManager(ILogger logger, ICacheRepository cacheRepository)
        {
            // The cacheRepository passed to WithHandle becomes an extra constructor argument of
            // SqlCacheHandle. The handle name is a new GUID for each instance, and false marks the
            // handle as not a backplane source.
            _cacheManager = CacheManager.Core.CacheFactory.Build("PelvazoCache", settings =>
            {
                // TypeNameHandling.Objects writes each object's type name into the JSON, so values
                // stored as object come back as their concrete type.
                var serializerSettings = new JsonSerializerSettings()
                {
                    TypeNameHandling = TypeNameHandling.Objects
                };
                settings.WithLogging(typeof(DelegatingCacheLoggerFactory), logger)
                        .WithJsonSerializer(serializerSettings, serializerSettings)
                        .WithHandle(typeof(SqlCacheHandle<>), Guid.NewGuid().ToString("N"), false, cacheRepository);
            });
        }

        public void Dispose()
        {
            _cacheManager.Dispose();
        }

        public bool Add(CacheManager.Core.CacheItem<object> item)
        {
            return _cacheManager.Add(item);
        }
        public bool Remove(string key, string region)
        {
            return _cacheManager.Remove(key, region);
        }
        public void ClearRegion(string region)
        {
            _cacheManager.ClearRegion(region);
        }
        public CacheManager.Core.CacheItem<object> GetCacheItem(string key, string region)
        {
            return _cacheManager.GetCacheItem(key, region);
        }
    }
}
