/*
 * Implements IDecayingCache without storing anything, so repeated calls with the same key never
 * share a result.
 */
using System;
using System.Threading.Tasks;
using NodaTime;

namespace Pelvazo.Caching
{
    public class NullDecayingCache : IDecayingCache
    {
        /// <summary>Holds nothing: the value is made on every call.</summary>
        public T GetOrAdd<T>(string key, PelvazoCacheDependency dependency, Func<T> create, Duration decayDuration) { return create(); }

        /// <summary>
        /// Returns default for T (null for reference types) without calling create, because there
        /// is no TService instance to pass to it.
        /// </summary>
        public T GetOrAdd<TService, T>(string key, PelvazoCacheDependency dependency, Func<TService, T> create, Duration decayDuration) { return default; }

        public T GetOrAdd<TService, T>(string key, PelvazoCacheDependency dependency, Func<TService, T> create,
            Func<TService, T> createInitialValue, Duration decayDuration) { return default; }

        /// <summary>
        /// Gives back an already completed task that holds default, so awaiting callers continue at
        /// once and never reach create.
        /// </summary>
        public Task<T> GetOrAdd<TService, T>(string key, PelvazoCacheDependency dependency, Func<TService, Task<T>> create,
            Duration decayDuration)
        {
            return Task.FromResult<T>(default);
        }

        public Task<T> GetOrAdd<TService, T>(string key, PelvazoCacheDependency dependency, Func<TService, Task<T>> create,
            Func<TService, Task<T>> createInitialValue, Duration decayDuration)
        {
            return Task.FromResult<T>(default);
        }
    }
}
