/*
 * Theme key-value cache backed by the shared cache provider. Every value inserted here is tied to
 * the theme cache dependency. Clear broadcasts a theming changed event, and Handle, registered as
 * its bus listener, removes the theme dependency key from the shared cache.
 */
using Autofac.AttributeExtensions;
using Pelvazo.Caching;
using Pelvazo.ServiceBus.Api;

namespace GarmeFen.Portal.Helpers;

public interface IThemingCache : IKeyValueCache<string>;

[SingleInstance(As = [typeof(IBusEventListener<IThemingChangedEvent>), typeof(IThemingCache)])]
public class ThemingCache : IThemingCache, IBusEventListener<IThemingChangedEvent>
{
    private readonly ICacheProvider _cache;
    private readonly IServiceBus _serviceBus;

    public ThemingCache(ICacheProvider cache, IServiceBus serviceBus)
    {
        _cache = cache;
        _serviceBus = serviceBus;
    }

    public void Clear()
    {
        _serviceBus.Broadcast(new ThemingChangedEvent());
    }
    
    public void Handle(IThemingChangedEvent busEvent)
    {
        _cache.Shared.Remove(CacheDependencies.ThemeKey);
    }

    /// <summary>
    /// Reads any key from the shared cache, not only keys inserted through this class.
    /// </summary>
    public object? this[string key] => _cache.Shared[key];
    public void Insert(string key, object value) => _cache.Shared.Insert(key, value, CacheDependency);
    /// <summary>
    /// Same as the two-argument Insert, but with a caller-chosen expiry type.
    /// </summary>
    public void Insert(string key, object value, CacheExpireType expireType) => _cache.Shared.Insert(key, value, CacheDependency, expireType);

    public static PelvazoCacheDependency CacheDependency => CacheDependencies.Theme;
}
