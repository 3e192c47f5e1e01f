/*
 * Contract over object-typed CacheManager items; note every member takes key before region, the
 * reverse of IPersistentCache.
 */
using CacheManager.Core;

namespace GarmeFen.Core.Caching.Persistent
{
    public interface IPersistentCacheManager
    {
        bool Add(CacheItem<object> cacheItem);
        void ClearRegion(string region);
        CacheItem<object> GetCacheItem(string key, string region);
        bool Remove(string key, string region);
    }
}
