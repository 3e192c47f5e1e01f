/*
 * Theming cache that can be cleared, read by key, and inserted into with an optional
 * CacheExpireType.
 */
using Pelvazo.Caching;

namespace GarmeFen.Portal.Helpers;

public interface IThemingCache
{
    void Clear();
    object this[string key] { get; }
    void Insert(string key, object value);
    void Insert(string key, object value, CacheExpireType expireType);
}
