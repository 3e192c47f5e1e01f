namespace Pelvazo.Caching
{
    /// <summary>
    /// An ICacheProvider that reads through the static CacheProvider, so it always answers with the caches of the
    /// provider CacheProviderService holds at the time of the call (used where a component is built before the
    /// portal has set it, e.g. StaticAdomdConnectionFactory's default). It is the container's ICacheProvider (the
    /// settings stores' caches), since those singletons are built before Application_Start sets the provider.
    /// </summary>
    [SingleInstance]
    public class StaticCacheProvider : ICacheProvider
    {
        public ICacheManager Shared => CacheProvider.Shared;

        public IUserCache CurrentUser => CacheProvider.CurrentUser;
    }
}
