// Stand-in for CacheManager.Core's CacheItem<T> (not served): a value under a key, optionally in a region.
using System;

namespace CacheManager.Core
{
    public class CacheItem<T>
    {
        public CacheItem(string key, T value)
            : this(key, null, value)
        {
        }

        public CacheItem(string key, string region, T value)
        {
            if (string.IsNullOrEmpty(key))
            {
                throw new ArgumentNullException(nameof(key));
            }
            Key = key;
            Region = region;
            Value = value;
            CreatedUtc = DateTime.UtcNow;
        }

        public string Key { get; }

        public string Region { get; }

        public T Value { get; }

        public DateTime CreatedUtc { get; }
    }
}
