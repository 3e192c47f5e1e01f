// Stand-in for CacheManager.Core's CacheItem<T> (not served): a value under a key, optionally in a region, with its
// expiration (mode and timeout) and the times it was created and last accessed.
using System;

namespace CacheManager.Core
{
    public enum ExpirationMode
    {
        Default = 0,
        None = 1,
        Sliding = 2,
        Absolute = 3
    }

    public class CacheItem<T>
    {
        public CacheItem(string key, T value)
            : this(key, null, value)
        {
        }

        public CacheItem(string key, string region, T value)
            : this(key, region, value, ExpirationMode.None, TimeSpan.Zero)
        {
        }

        public CacheItem(string key, string region, T value, ExpirationMode expiration, TimeSpan timeout)
            : this(key, region, value, expiration, timeout, DateTime.UtcNow, DateTime.UtcNow)
        {
        }

        public CacheItem(string key, string region, T value, ExpirationMode expiration, TimeSpan timeout, DateTime createdUtc, DateTime lastAccessedUtc)
        {
            if (string.IsNullOrEmpty(key))
            {
                throw new ArgumentNullException(nameof(key));
            }
            Key = key;
            Region = region;
            Value = value;
            ExpirationMode = expiration;
            ExpirationTimeout = timeout;
            CreatedUtc = createdUtc;
            LastAccessedUtc = lastAccessedUtc;
        }

        public string Key { get; }

        public string Region { get; }

        public T Value { get; }

        public ExpirationMode ExpirationMode { get; }

        public TimeSpan ExpirationTimeout { get; }

        public DateTime CreatedUtc { get; }

        public DateTime LastAccessedUtc { get; set; }

        /// <summary>True when the item's time is up: sliding from its last access, absolute from its creation.</summary>
        public bool IsExpired(DateTime nowUtc) =>
            ExpirationMode == ExpirationMode.Sliding ? LastAccessedUtc + ExpirationTimeout <= nowUtc
            : ExpirationMode == ExpirationMode.Absolute && CreatedUtc + ExpirationTimeout <= nowUtc;
    }
}
