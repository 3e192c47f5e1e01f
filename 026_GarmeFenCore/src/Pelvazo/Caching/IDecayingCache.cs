using System;
using System.Threading.Tasks;
using NodaTime;

namespace Pelvazo.Caching
{
    /// <summary>
    /// A cache whose values are made again once they are older than the decay duration (or their dependency changes).
    /// </summary>
    public interface IDecayingCache
    {
        /// <summary>The value needs no service (ThrottledCubeUpdateTimes, CachingOnlineContentWebService, ...).</summary>
        T GetOrAdd<T>(string key, PelvazoCacheDependency dependency, Func<T> create, Duration decayDuration);

        T GetOrAdd<TService, T>(string key, PelvazoCacheDependency dependency, Func<TService, T> create, Duration decayDuration);

        T GetOrAdd<TService, T>(string key, PelvazoCacheDependency dependency, Func<TService, T> create, Func<TService, T> createInitialValue, Duration decayDuration);

        Task<T> GetOrAdd<TService, T>(string key, PelvazoCacheDependency dependency, Func<TService, Task<T>> create, Duration decayDuration);

        Task<T> GetOrAdd<TService, T>(string key, PelvazoCacheDependency dependency, Func<TService, Task<T>> create, Func<TService, Task<T>> createInitialValue, Duration decayDuration);
    }
}
