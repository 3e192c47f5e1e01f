using System;
using System.Threading.Tasks;

namespace Pelvazo.Caching
{
    /// <summary>
    /// A typed cache over the shared application cache: GetOrAdd hands every caller of a key the same
    /// task, starting the fetch once per key under a lock; the entry lives for <see cref="Timeout"/>
    /// (absolute) or until <see cref="CacheDependency"/> is cleared.
    /// </summary>
    public abstract class ThreadSafeCache<T> where T : class
    {
        private readonly ICacheProvider _cache;
        private readonly object _lock = new object();

        protected ThreadSafeCache(ICacheProvider cache)
        {
            _cache = cache;
        }

        protected abstract TimeSpan Timeout { get; }

        protected abstract PelvazoCacheDependency CacheDependency { get; }

        public Task<T> GetOrAdd(string key, Func<Task<T>> create)
        {
            lock (_lock)
            {
                if (_cache.Shared[key] is Task<T> cached)
                {
                    return cached;
                }
                var task = create();
                _cache.Shared.Insert(key, task, CacheDependency, CacheExpireType.Absolute, Timeout);
                return task;
            }
        }
    }
}
