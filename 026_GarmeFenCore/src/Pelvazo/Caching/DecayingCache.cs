using System;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using Autofac.AttributeExtensions;
using NodaTime;

namespace Pelvazo.Caching
{
    /// <summary>
    /// The decaying cache over the shared cache: a value stays under its key and dependency with the time it was made,
    /// and is made again once it is older than the decay duration. With an initial value, a key not held yet answers
    /// the initial value at once while the value itself is made in the background; a decayed value is likewise made
    /// again in the background and answers until the new one is there. A service the value needs is resolved from the
    /// container.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IDecayingCache) })]
    public class DecayingCache : IDecayingCache
    {
        private readonly ICacheManager _cache;
        private readonly ILifetimeScope _scope;
        private readonly IClock _clock;

        public DecayingCache(ICacheManager cache, ILifetimeScope scope, IClock clock)
        {
            _cache = cache;
            _scope = scope;
            _clock = clock;
        }

        public T GetOrAdd<T>(string key, PelvazoCacheDependency dependency, Func<T> create, Duration decayDuration)
        {
            if (_cache[key] is Entry entry && !IsDecayed(entry, decayDuration))
                return (T)entry.Value;
            return Store(key, dependency, create());
        }

        public T GetOrAdd<TService, T>(string key, PelvazoCacheDependency dependency, Func<TService, T> create, Duration decayDuration) =>
            GetOrAdd(key, dependency, () => create(_scope.Resolve<TService>()), decayDuration);

        public T GetOrAdd<TService, T>(string key, PelvazoCacheDependency dependency, Func<TService, T> create,
            Func<TService, T> createInitialValue, Duration decayDuration)
        {
            // The service is resolved only when a value must be made (a fresh entry needs none).
            if (_cache[key] is not Entry entry)
            {
                entry = StoreEntry(key, dependency, createInitialValue(_scope.Resolve<TService>()), Instant.MinValue);
            }
            if (IsDecayed(entry, decayDuration))
            {
                var service = _scope.Resolve<TService>();
                RefreshInBackground(entry, () => Task.FromResult(create(service)), key, dependency);
            }
            return (T)entry.Value;
        }

        public async Task<T> GetOrAdd<TService, T>(string key, PelvazoCacheDependency dependency, Func<TService, Task<T>> create, Duration decayDuration)
        {
            if (_cache[key] is Entry entry && !IsDecayed(entry, decayDuration))
                return (T)entry.Value;
            return Store(key, dependency, await create(_scope.Resolve<TService>()).ConfigureAwait(false));
        }

        public async Task<T> GetOrAdd<TService, T>(string key, PelvazoCacheDependency dependency, Func<TService, Task<T>> create,
            Func<TService, Task<T>> createInitialValue, Duration decayDuration)
        {
            if (_cache[key] is not Entry entry)
            {
                entry = StoreEntry(key, dependency, await createInitialValue(_scope.Resolve<TService>()).ConfigureAwait(false), Instant.MinValue);
            }
            if (IsDecayed(entry, decayDuration))
            {
                var service = _scope.Resolve<TService>();
                RefreshInBackground(entry, () => create(service), key, dependency);
            }
            return (T)entry.Value;
        }

        private bool IsDecayed(Entry entry, Duration decayDuration) => _clock.GetCurrentInstant() - entry.Made >= decayDuration;

        private T Store<T>(string key, PelvazoCacheDependency dependency, T value)
        {
            StoreEntry(key, dependency, value, _clock.GetCurrentInstant());
            return value;
        }

        private Entry StoreEntry(string key, PelvazoCacheDependency dependency, object value, Instant made)
        {
            var entry = new Entry(value, made);
            _cache.Insert(key, entry, dependency, CacheExpireType.Never);
            return entry;
        }

        /// <summary>One refresh at a time per entry; a failed refresh leaves the entry as it was (tried again on the next read).</summary>
        private void RefreshInBackground<T>(Entry entry, Func<Task<T>> create, string key, PelvazoCacheDependency dependency)
        {
            if (Interlocked.Exchange(ref entry.Refreshing, 1) == 1)
                return;
            Task.Run(async () =>
            {
                try
                {
                    Store(key, dependency, await create().ConfigureAwait(false));
                }
                catch (Exception e)
                {
                    Serilog.Log.Warning(e, "Refreshing cached {CacheKey} failed", key);
                }
                finally
                {
                    entry.Refreshing = 0;
                }
            });
        }

        private sealed class Entry(object value, Instant made)
        {
            public readonly object Value = value;
            public readonly Instant Made = made;
            public int Refreshing;
        }
    }
}
