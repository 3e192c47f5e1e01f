/*
 * Keeps one process-wide cache provider in a static field and exposes its shared cache and
 * current-user cache through static properties.
 */
namespace Pelvazo.Caching
{
    public static class CacheProviderService
    {
        private static ICacheProvider _cacheProvider;

        public static ICacheProvider CacheProvider
        {
            // On first read, or after null was assigned, this creates and stores a
            // NullCacheProvider, so callers never get null.
            get { return _cacheProvider ?? (_cacheProvider = new NullCacheProvider()); }
            set { _cacheProvider = value; }
        }

        public static ICacheManager Cache
        {
            get { return CacheProvider.Shared; }
        }

        public static IUserCache CurrentUserCache
        {
            get { return CacheProvider.CurrentUser; }
        }
    }
}
