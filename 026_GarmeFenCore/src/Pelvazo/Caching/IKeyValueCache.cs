namespace Pelvazo.Caching
{
    /// <summary>
    /// A cache of values by key that can be emptied as a whole (028's IThemingCache is one of
    /// string keys). Without an expire type, expiry is left to the implementation; the indexer
    /// gives null for a key not cached.
    /// </summary>
    public interface IKeyValueCache<TKey>
    {
        void Clear();

        object this[TKey key] { get; }

        void Insert(TKey key, object value);

        void Insert(TKey key, object value, CacheExpireType expireType);
    }
}
