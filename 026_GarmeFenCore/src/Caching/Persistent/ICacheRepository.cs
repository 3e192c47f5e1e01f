/*
 * Contract for a cache store of CacheManager items addressed by key and region, where every typed
 * read or write takes the serializer to use.
 */
using CacheManager.Core;
using NodaTime;
using GarmeFen.Core.Caching.Persistent;
using Pelvazo.Time;

namespace GarmeFen.Core.Caching.Persistent
{
    public interface ICacheRepository
    {
        CacheItem<TCacheValue> GetCacheItem<TCacheValue>(string key, string region, CacheManager.Core.Internal.ICacheSerializer serializer);
        /// <summary>
        /// Add returns a bool while Put returns nothing, so only Add tells the caller whether the
        /// item was stored.
        /// </summary>
        bool Add<TCacheValue>(CacheItem<TCacheValue> item, CacheManager.Core.Internal.ICacheSerializer serializer);
        void Put<TCacheValue>(CacheItem<TCacheValue> item, CacheManager.Core.Internal.ICacheSerializer serializer);
        bool Remove(string key, string region);

        /// <summary>
        /// These three clear at different scopes: the whole store, one region, or only expired
        /// entries.
        /// </summary>
        void DeleteAll();
        void ClearRegion(string region);
        void ClearExpiredItems();

        int Count { get; }
        bool Exists(string key, string region);
    }
}
