/*
 * Stores and removes entries in the ASP.NET cache chosen at construction, with expiry worked out
 * from a configured number of minutes. Every Insert overload passes its arguments on to the
 * seven-argument one. That overload first creates a permanent placeholder entry for any missing
 * dependency key. It then sets absolute or sliding expiry, removes any existing entry under the
 * key and inserts the new value. Removal of items that use the default callback is logged at
 * verbose level when the portal switch allows it.
 */
using System;
using System.Web;
using System.Web.Caching;
using Autofac.AttributeExtensions;
using Pelvazo.Caching;
using GarmeFen.Core.Logging;
using GarmeFen.Core.Settings.New;
using Pelvazo.Collections;
using Pelvazo.Reflection;
using GarmeFen.Portal.Helpers;
using Pelvazo.Threading;

namespace GarmeFen.Portal.Caching
{
    /// <summary>
    /// Single instance over the application's cache (the request's cache where a request context
    /// exists; a repeated task may resolve it first, off any request).
    /// </summary>
    [SingleInstance(As = new[] { typeof(ICacheManager) })]
    public class BICacheManager : ICacheManager
    {
        private readonly CacheTimeoutMinutes _cacheTimeoutMinutes;

        public BICacheManager(CacheTimeoutMinutes cacheTimeoutMinutes)
        {
            _cacheTimeoutMinutes = cacheTimeoutMinutes;
            // Falls back to HttpRuntime.Cache when no request is current, so construction off a
            // request still gets a cache.
            _cache = HttpContext.Current?.Cache ?? HttpRuntime.Cache;
        }

        // Configured minutes are clamped to at least one: a setting of 0 or -5 gives one minute,
        // and 20 gives twenty.
        private TimeSpan Timeout => TimeSpan.FromMinutes(Math.Max(1, (int)_cacheTimeoutMinutes));

        // Static, so the placeholder creation in EnsureDependency is serialized across instances.
        private static readonly object mutex = new object();

        #region ICacheManager Members

        public object this[string key] => _cache?[key];

        // Only this overload rejects an empty key or a null value; the longer overloads pass them
        // on unchecked.
        public void Insert(string key, object value, PelvazoCacheDependency dependency)
        {
            if (String.IsNullOrEmpty(key))
            {
                throw new ArgumentNullException(nameof(key));
            }
            if (value == null)
            {
                throw new ArgumentNullException(nameof(value));
            }

            Insert(key, value, dependency, CacheExpireType.Absolute);
        }

        public void Insert(string key, object value, PelvazoCacheDependency dependency, CacheExpireType expireType)
        {
            Insert(key, value, dependency, expireType, DefaultCacheItemRemovedCallback);
        }

        public void Insert(string key, object value, PelvazoCacheDependency dependency, CacheExpireType expireType, TimeSpan timeoutOverride)
        {
            Insert(key, value, dependency, expireType, timeoutOverride, DefaultCacheItemRemovedCallback);
        }

        // TimeSpan.Zero means no override, so the final overload falls back to the configured
        // Timeout.
        public void Insert(string key, object value, PelvazoCacheDependency dependency, CacheExpireType expireType, CacheItemRemovedCallback callback)
        {
            Insert(key, value, dependency, expireType, TimeSpan.Zero, callback);
        }

        public void Insert(string key, object value, PelvazoCacheDependency dependency, CacheExpireType expireType, TimeSpan timeoutOverride, CacheItemRemovedCallback callback)
        {
            Insert(key, value, dependency, expireType, timeoutOverride, callback, CacheItemPriority.Normal);
        }

        public void Insert(string key, object value, PelvazoCacheDependency dependency, CacheExpireType expireType, TimeSpan timeoutOverride, CacheItemRemovedCallback callback, CacheItemPriority priority)
        {
            if (dependency == null)
            {
                throw new ArgumentNullException(nameof(dependency));
            }

            if (_cache == null)
            {
                throw new InvalidOperationException("_cache should never be null");
            }

            // Any dependency key not yet in the cache gets a placeholder entry before the
            // dependency object is built from those keys.
            dependency.Keys.ForEach(EnsureDependency);

            var absoluteExpiration = Cache.NoAbsoluteExpiration;
            var slidingExpiration = Cache.NoSlidingExpiration;

            // None, or any other value, leaves both expirations disabled, so the item stays until
            // it is removed or evicted.
            switch (expireType)
            {
                case CacheExpireType.Absolute:

                    // Uses local time: with a 20-minute setting and no override, an item inserted
                    // at 10:00 expires at 10:20.
                    absoluteExpiration = DateTime.Now + (timeoutOverride == TimeSpan.Zero ? Timeout : timeoutOverride);

                    break;

                case CacheExpireType.Sliding:

                    slidingExpiration = timeoutOverride == TimeSpan.Zero ? Timeout : timeoutOverride;

                    break;
            }

            // An existing entry under the key is removed first, which raises that entry's own
            // removal callback before the new value is stored.
            if (_cache[key] != null)
            {
                _cache.Remove(key);
            }

            _cache.Insert(key, value, dependency.ToCacheDependency(), absoluteExpiration, slidingExpiration, priority, callback);
        }

        // Default callback for every overload that doesn't take one; the verbose line is gated on
        // the LogCacheRemovedEvents switch.
        private static void DefaultCacheItemRemovedCallback(string key, object value, CacheItemRemovedReason reason)
        {
            Serilog.Log
                .Logger
                .WhenEnabled(PortalSwitch.LogCacheRemovedEvents)
                .Verbose("Cache item with key: {CacheKey} has been removed for reason: {Reason}", key, reason);
        }

        public void Remove(string key)
        {
            if (_cache == null)
            {
                throw new InvalidOperationException("_cache should never be null");
            }

            _cache.Remove(key);
        }

        #endregion

        #region Private Helper Methods

        // Double-checked: the unlocked read skips the lock in the common case, and the locked
        // re-read stops two threads from both inserting the placeholder.
        private void EnsureDependency(string dependencyKey)
        {
            if (this[dependencyKey] == null)
            {
                using (PelvazoLock.Lock(mutex))
                {
                    if (this[dependencyKey] == null)
                    {
                        // The placeholder has no expiry, NotRemovable priority and a null
                        // callback, so it persists and its removal goes unlogged.
                        Insert(
                            dependencyKey, 
                            new object(), 
                            PelvazoCacheDependency.Empty, 
                            CacheExpireType.None, 
                            TimeSpan.Zero, 
                            null, 
                            CacheItemPriority.NotRemovable);
                    }
                }
            }
        }

        #endregion

        #region Private Members

        private readonly Cache _cache;

        #endregion
    }
}
