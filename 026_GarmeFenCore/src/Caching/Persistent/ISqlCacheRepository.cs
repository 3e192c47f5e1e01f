/*
 * Declares the same members as ICacheRepository as a separate contract for serializer-aware
 * storage of cache items by key and region.
 */
using CacheManager.Core;
using NodaTime;
using Pelvazo.Time;

namespace GarmeFen.Core.Caching.Persistent;

public interface ISqlCacheRepository
{
    /// <summary>
    /// Each typed read or write receives its serializer as an argument instead of fixing one per
    /// repository.
    /// </summary>
    CacheItem<TCacheValue> GetCacheItem<TCacheValue>(string key, string region, CacheManager.Core.Internal.ICacheSerializer serializer);
    bool Add<TCacheValue>(CacheItem<TCacheValue> item, CacheManager.Core.Internal.ICacheSerializer serializer);
    void Put<TCacheValue>(CacheItem<TCacheValue> item, CacheManager.Core.Internal.ICacheSerializer serializer);
    bool Remove(string key, string region);

    void DeleteAll();
    void ClearRegion(string region);
    void ClearExpiredItems();

    int Count { get; }

    bool Exists(string key, string region);
}
