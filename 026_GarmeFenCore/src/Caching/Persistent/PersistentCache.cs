using System;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using CacheManager.Core;

namespace GarmeFen.Core.Caching.Persistent
{
    /// <summary>
    /// The persistent cache over the cache manager (the SQL cache handle): a value found under its region and key is
    /// returned, else it is made by the factory and added with the sliding expiry.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IPersistentCache) })]
    public class PersistentCache : IPersistentCache
    {
        private readonly IPersistentCacheManager _cacheManager;

        public PersistentCache(IPersistentCacheManager cacheManager)
        {
            _cacheManager = cacheManager;
        }

        public async Task<T> GetOrAdd<T>(string region, string key, Func<Task<T>> valueFactory, TimeSpan slidingExpiry)
        {
            var item = _cacheManager.GetCacheItem(key, region);
            if (item != null)
            {
                return (T)item.Value;
            }

            var value = await valueFactory().ConfigureAwait(false);
            _cacheManager.Add(new CacheItem<object>(key, region, value, ExpirationMode.Sliding, slidingExpiry));
            return value;
        }

        public void InvalidateRegion(string region)
        {
            _cacheManager.ClearRegion(region);
        }

        public void Invalidate(string region, string key)
        {
            _cacheManager.Remove(key, region);
        }
    }
}
