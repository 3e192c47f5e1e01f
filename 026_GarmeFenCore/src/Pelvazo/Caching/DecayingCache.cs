using System;
using System.Collections.Concurrent;
using System.Threading.Tasks;
using Autofac;
using Autofac.AttributeExtensions;
using NodaTime;

namespace Pelvazo.Caching
{
    /// <summary>
    /// The decaying cache (written from its callers): values are kept in the shared cache under their dependency (so
    /// clearing the dependency drops them) with the time they were made; a value older than the decay duration is made
    /// again. A service the value is made from is resolved from the container. Where the caller gives an initial value
    /// (e.g. local metadata while the online one is fetched), a missing or decayed value is made again in the
    /// background and the call answers at once with the value it has, or the initial value.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IDecayingCache) })]
    public class DecayingCache : IDecayingCache
    {
        private readonly ICacheProvider _cacheProvider;
        private readonly ILifetimeScope _scope;
        private readonly IClock _clock;
        private readonly ConcurrentDictionary<string, byte> _refreshing = new ConcurrentDictionary<string, byte>();

        public DecayingCache(ICacheProvider cacheProvider, ILifetimeScope scope, IClock clock)
        {
            _cacheProvider = cacheProvider;
            _scope = scope;
            _clock = clock;
        }

        private sealed class Entry
        {
            public Entry(object value, Instant made)
            {
                Value = value;
                Made = made;
            }

            public object Value { get; }
            public Instant Made { get; }
        }

        private Entry Get(string key) => _cacheProvider.Shared[key] as Entry;

        private bool IsFresh(Entry entry, Duration decayDuration) => entry != null && _clock.GetCurrentInstant() - entry.Made < decayDuration;

        private T Put<T>(string key, PelvazoCacheDependency dependency, T value, Instant made)
        {
            _cacheProvider.Shared.Insert(key, new Entry(value, made), dependency, CacheExpireType.Never);
            return value;
        }

        public T GetOrAdd<T>(string key, PelvazoCacheDependency dependency, Func<T> create, Duration decayDuration)
        {
            var entry = Get(key);
            return IsFresh(entry, decayDuration) ? (T)entry.Value : Put(key, dependency, create(), _clock.GetCurrentInstant());
        }

        public T GetOrAdd<TService, T>(string key, PelvazoCacheDependency dependency, Func<TService, T> create, Duration decayDuration)
            => GetOrAdd(key, dependency, () => create(_scope.Resolve<TService>()), decayDuration);

        public T GetOrAdd<TService, T>(string key, PelvazoCacheDependency dependency, Func<TService, T> create, Func<TService, T> createInitialValue, Duration decayDuration)
        {
            var entry = Get(key);
            if (IsFresh(entry, decayDuration)) return (T)entry.Value;
            // The initial value counts as decayed, so the made value replaces it.
            var value = entry != null ? (T)entry.Value : Put(key, dependency, createInitialValue(_scope.Resolve<TService>()), Instant.MinValue);
            Refresh(key, () => Task.FromResult(Put(key, dependency, create(_scope.Resolve<TService>()), _clock.GetCurrentInstant())));
            return value;
        }

        public async Task<T> GetOrAdd<TService, T>(string key, PelvazoCacheDependency dependency, Func<TService, Task<T>> create, Duration decayDuration)
        {
            var entry = Get(key);
            return IsFresh(entry, decayDuration) ? (T)entry.Value : Put(key, dependency, await create(_scope.Resolve<TService>()), _clock.GetCurrentInstant());
        }

        public async Task<T> GetOrAdd<TService, T>(string key, PelvazoCacheDependency dependency, Func<TService, Task<T>> create, Func<TService, Task<T>> createInitialValue, Duration decayDuration)
        {
            var entry = Get(key);
            if (IsFresh(entry, decayDuration)) return (T)entry.Value;
            var value = entry != null ? (T)entry.Value : Put(key, dependency, await createInitialValue(_scope.Resolve<TService>()), Instant.MinValue);
            Refresh(key, async () => Put(key, dependency, await create(_scope.Resolve<TService>()), _clock.GetCurrentInstant()));
            return value;
        }

        // One background refresh a key at a time; a failed refresh leaves the value there is.
        private void Refresh<T>(string key, Func<Task<T>> make)
        {
            if (!_refreshing.TryAdd(key, 0)) return;
            Task.Run(async () =>
            {
                try { await make(); }
                catch (Exception) { }
                finally { _refreshing.TryRemove(key, out _); }
            });
        }
    }
}
