/*
 * Contract for an async cache keyed by region then key: GetOrAdd takes an async value factory and
 * a sliding expiry span, and entries or whole regions can be invalidated.
 */
using System;
using System.Threading.Tasks;
using Pelvazo.Time;

namespace GarmeFen.Core.Caching.Persistent;

public interface IPersistentCache
{
    Task<T> GetOrAdd<T>(string region, string key, Func<Task<T>> valueFactory, TimeSpan slidingExpiry);
    void InvalidateRegion(string region);
    void Invalidate(string region, string key);
}
