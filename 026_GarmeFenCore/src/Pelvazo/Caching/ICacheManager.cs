using System;
using System.Collections.Concurrent;
using System.Web.Caching;

namespace Pelvazo.Caching
{
    /// <summary>How long a cached item lives: for a fixed time (Absolute), or while it keeps being read (Sliding).</summary>
    public enum CacheExpireType
    {
        Absolute,
        Sliding,
        SlidingWithAbsoluteExpiration,
        ExpireOnScheduleOrSliding,
        Never,

        // Other names 085's callers use for the same kinds (like LockType's aliases): the item lives as long as
        // the application and its dependency (no time-based expiry), or slides with its reads.
        None = Never,
        WaveApp = Never,
        Application = Never,
        ApplicationLifetime = Never,
        YearLong = Never,
        Session = Sliding,
        Slide = Sliding,
        // 030's cube cache: items stay while they keep being read (extended on each read).
        ExtendTime = Sliding,
        // 028's print styles and client objects: the item expires a fixed time after it was created.
        AttributeCreationTime = Absolute,
        // 028's chart print info (one print request, empty key): short-lived, a fixed time after creation.
        Low = Absolute
    }

    /// <summary>
    /// A cache of objects by key, whose items go when a key of their dependency is removed
    /// (the portal's BICacheManager keeps them in the ASP.NET cache).
    /// </summary>
    public interface ICacheManager
    {
        object this[string key] { get; }
        void Insert(string key, object value, PelvazoCacheDependency dependency);
        void Insert(string key, object value, PelvazoCacheDependency dependency, CacheExpireType expireType);
        void Insert(string key, object value, PelvazoCacheDependency dependency, CacheExpireType expireType, TimeSpan timeoutOverride);
        void Insert(string key, object value, PelvazoCacheDependency dependency, CacheExpireType expireType, CacheItemRemovedCallback callback);
        void Insert(string key, object value, PelvazoCacheDependency dependency, CacheExpireType expireType, TimeSpan timeoutOverride, CacheItemRemovedCallback callback);
        void Insert(string key, object value, PelvazoCacheDependency dependency, CacheExpireType expireType, TimeSpan timeoutOverride, CacheItemRemovedCallback callback, CacheItemPriority priority);
        void Remove(string key);
    }

    /// <summary>The shared cache and the current user's own cache.</summary>
    public interface ICacheProvider
    {
        ICacheManager Shared { get; }
        IUserCache CurrentUser { get; }
    }

    /// <summary>
    /// One user's items, kept in a shared cache under keys prefixed with the user's cache key.
    /// </summary>
    // (030's ADOMD connection factory keeps a pool in either this or the shared cache, as an ICacheManager.)
    public interface IUserCache : ICacheManager
    {
        /// <summary>Drops every item of this user.</summary>
        void Clear();
        /// <summary>Refreshes the user's cache entry; false when it is gone.</summary>
        bool Bump();
    }

    public class UserCache : IUserCache
    {
        private readonly ICacheManager _cache;
        private readonly string _userKey;
        private readonly ConcurrentDictionary<string, byte> _keys = new ConcurrentDictionary<string, byte>();

        public UserCache(ICacheManager cache, string userKey)
        {
            _cache = cache;
            _userKey = userKey;
        }

        private string Key(string key) => _userKey + "." + key;

        public object this[string key] => _cache[Key(key)];

        public void Insert(string key, object value, PelvazoCacheDependency dependency)
        {
            _keys[key] = 0;
            _cache.Insert(Key(key), value, dependency);
        }

        public void Insert(string key, object value, PelvazoCacheDependency dependency, CacheExpireType expireType)
        {
            _keys[key] = 0;
            _cache.Insert(Key(key), value, dependency, expireType);
        }

        public void Insert(string key, object value, PelvazoCacheDependency dependency, CacheExpireType expireType, TimeSpan timeoutOverride)
        {
            _keys[key] = 0;
            _cache.Insert(Key(key), value, dependency, expireType, timeoutOverride);
        }

        public void Insert(string key, object value, PelvazoCacheDependency dependency, CacheExpireType expireType, CacheItemRemovedCallback callback)
        {
            _keys[key] = 0;
            _cache.Insert(Key(key), value, dependency, expireType, callback);
        }

        public void Insert(string key, object value, PelvazoCacheDependency dependency, CacheExpireType expireType, TimeSpan timeoutOverride, CacheItemRemovedCallback callback)
        {
            _keys[key] = 0;
            _cache.Insert(Key(key), value, dependency, expireType, timeoutOverride, callback);
        }

        public void Insert(string key, object value, PelvazoCacheDependency dependency, CacheExpireType expireType, TimeSpan timeoutOverride, CacheItemRemovedCallback callback, CacheItemPriority priority)
        {
            _keys[key] = 0;
            _cache.Insert(Key(key), value, dependency, expireType, timeoutOverride, callback, priority);
        }

        public void Remove(string key)
        {
            _keys.TryRemove(key, out _);
            _cache.Remove(Key(key));
        }

        public void Clear()
        {
            foreach (var key in _keys.Keys)
            {
                Remove(key);
            }
        }

        public bool Bump() => _cache[_userKey] != null;

        public override string ToString() => _userKey;
    }

    /// <summary>A cache that keeps nothing: reads give null, writes are dropped.</summary>
    public class NullCacheManager : ICacheManager
    {
        public object this[string key] => null;
        public void Insert(string key, object value, PelvazoCacheDependency dependency) { }
        public void Insert(string key, object value, PelvazoCacheDependency dependency, CacheExpireType expireType) { }
        public void Insert(string key, object value, PelvazoCacheDependency dependency, CacheExpireType expireType, TimeSpan timeoutOverride) { }
        public void Insert(string key, object value, PelvazoCacheDependency dependency, CacheExpireType expireType, CacheItemRemovedCallback callback) { }
        public void Insert(string key, object value, PelvazoCacheDependency dependency, CacheExpireType expireType, TimeSpan timeoutOverride, CacheItemRemovedCallback callback) { }
        public void Insert(string key, object value, PelvazoCacheDependency dependency, CacheExpireType expireType, TimeSpan timeoutOverride, CacheItemRemovedCallback callback, CacheItemPriority priority) { }
        public void Remove(string key) { }
    }
}
