namespace Pelvazo.Caching
{
    /// <summary>
    /// Gives the shared cache and the cache of the user of the current request (a cache that keeps nothing when
    /// there is no request or identity).
    /// </summary>
    public interface IInternalCacheProvider
    {
        ICacheManager GetSharedCache();

        IUserCache GetCurrentUserCache();
    }
}
