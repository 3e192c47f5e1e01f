namespace Pelvazo.Caching
{
    /// <summary>
    /// The shared and current-user caches of the cache provider CacheProviderService holds (the portal sets it at
    /// start; until then nothing is cached).
    /// </summary>
    public static class CacheProvider
    {
        public static ICacheManager Shared => CacheProviderService.CacheProvider.Shared;

        public static IUserCache CurrentUser => CacheProviderService.CacheProvider.CurrentUser;
    }
}
