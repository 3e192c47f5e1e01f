/*
 * Builds a new NullCacheManager on every read of Shared, and CurrentUser wraps a further new one
 * in a UserCache named NullUserCache.
 */
namespace Pelvazo.Caching
{
    /// <summary>
    /// Null cache provider returns a cache manager that never caches anything
    /// </summary>
    public class NullCacheProvider : ICacheProvider
    {
        public ICacheManager Shared
        {
            get
            {
                return new NullCacheManager();
            }
        }

        public IUserCache CurrentUser
        {
            get
            {
                return new UserCache(Shared, "NullUserCache");
            }
        }
    }
}
