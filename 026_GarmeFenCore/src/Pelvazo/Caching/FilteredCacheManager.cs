/*
 * Wraps an inner cache manager and filters only the inserts. Every Insert overload asks Keeps
 * about its dependency, then either forwards to the same overload of the inner cache or does
 * nothing. The indexer and Remove always pass straight through.
 */
using System;
using System.Linq;
using System.Web.Caching;

namespace Pelvazo.Caching
{
    /// <summary>
    /// A cache over another that does not keep items depending on the filtered dependency (their dependency
    /// holds every key of it, e.g. <see cref="CacheDependencies.Resource"/>): their inserts are dropped, every
    /// other insert, read and removal goes to the inner cache.
    /// </summary>
    public class FilteredCacheManager : ICacheManager
    {
        private readonly ICacheManager _inner;
        private readonly PelvazoCacheDependency _filtered;

        public FilteredCacheManager(ICacheManager inner, PelvazoCacheDependency filtered)
        {
            _inner = inner;
            _filtered = filtered;
        }

        /// <summary>
        /// Returns true unless the dependency holds every key of the filtered one. Example: with
        /// filtered keys {A, B}, a dependency with {A, B, C} is dropped, one with {A} alone is
        /// kept, and a null dependency is always kept. With no filtered keys, All is true for any
        /// dependency, so every insert that has a dependency is dropped.
        /// </summary>
        private bool Keeps(PelvazoCacheDependency dependency) =>
            dependency == null || !_filtered.Keys.All(dependency.Keys.Contains);

        public object this[string key] => _inner[key];

        public void Insert(string key, object value, PelvazoCacheDependency dependency)
        {
            // A dropped insert also leaves any earlier entry under the same key in the inner cache
            // as it was.
            if (Keeps(dependency)) _inner.Insert(key, value, dependency);
        }

        public void Insert(string key, object value, PelvazoCacheDependency dependency, CacheExpireType expireType)
        {
            if (Keeps(dependency)) _inner.Insert(key, value, dependency, expireType);
        }

        public void Insert(string key, object value, PelvazoCacheDependency dependency, CacheExpireType expireType, TimeSpan timeoutOverride)
        {
            if (Keeps(dependency)) _inner.Insert(key, value, dependency, expireType, timeoutOverride);
        }

        public void Insert(string key, object value, PelvazoCacheDependency dependency, CacheExpireType expireType, CacheItemRemovedCallback callback)
        {
            if (Keeps(dependency)) _inner.Insert(key, value, dependency, expireType, callback);
        }

        public void Insert(string key, object value, PelvazoCacheDependency dependency, CacheExpireType expireType, TimeSpan timeoutOverride, CacheItemRemovedCallback callback)
        {
            if (Keeps(dependency)) _inner.Insert(key, value, dependency, expireType, timeoutOverride, callback);
        }

        public void Insert(string key, object value, PelvazoCacheDependency dependency, CacheExpireType expireType, TimeSpan timeoutOverride, CacheItemRemovedCallback callback, CacheItemPriority priority)
        {
            if (Keeps(dependency)) _inner.Insert(key, value, dependency, expireType, timeoutOverride, callback, priority);
        }

        public void Remove(string key) => _inner.Remove(key);
    }
}
