/*
 * Registered as a single instance behind IInternalCacheProvider, it hands out the shared cache and
 * a cache per identity. The identity key is worked out at most once per request and kept as a
 * request item. It prefixes the shared-cache key "CurrentUserCache.<key>", which holds that
 * identity's UserCache. Without a request or an identity, callers get a new UserCache over a
 * NullCacheManager instead of touching the shared cache.
 */
using System;
using System.Web.Caching;
using Autofac.AttributeExtensions;
using Pelvazo.Attributes;
using Pelvazo.Caching;
using GarmeFen.Core.Security;
using Pelvazo.Security;

namespace Pelvazo.Web.Core.Caching
{
    [SingleInstance(As = new []{typeof(IInternalCacheProvider)})]
    public class InternalCacheProvider : IInternalCacheProvider
    {
        private ICacheManager _cache;
        private IRequestContext _requestContext;

        private const string CurrentIdentityCacheKeyItem = "CurrentIdentity";

        public InternalCacheProvider(ICacheManager cache, IRequestContext requestContext)
        {
            _cache = cache;
            _requestContext = requestContext;
        }

        public ICacheManager GetSharedCache()
        {
            return _cache;
        }

        public IUserCache GetCurrentUserCache()
        {
            if (CurrentIdentityCacheKey == null)
            {
                return new UserCache(new NullCacheManager(), "null");
            }
            var cacheKey = UserDependencyCacheKey;
            // The "as" cast gives null both when the key is missing and when the entry is not a
            // UserCache; in either case a new one is created and inserted.
            var cache = _cache[cacheKey] as UserCache;
            if (cache == null)
            {
                cache = new UserCache(_cache, cacheKey);
                // The sliding 30-minute expiry keeps the entry while it is read within each
                // 30-minute window, and NotRemovable asks that it not be evicted to free memory.
                _cache.Insert(cacheKey, cache, CacheDependencies.UserCache, CacheExpireType.Sliding,
                    new TimeSpan(0, 30, 0), null, CacheItemPriority.NotRemovable);
            }
            return cache;
        }

        private string UserDependencyCacheKey => "CurrentUserCache." + CurrentIdentityCacheKey;

        [CanBeNull]
        private string CurrentIdentityCacheKey
        {
            get
            {
                if (!_requestContext.IsAvailable)
                {
                    return null;
                }
                // Stored under the request item "CurrentIdentity", so later reads in the same
                // request reuse it; a null result means no identity is present.
                return _requestContext.GetOrAddItem(CurrentIdentityCacheKeyItem, () =>
                {
                    if (!IdentityProvider.Current.HasIdentity)
                    {
                        return null;
                    }
                    return IdentityProvider.Current.CurrentIdentity.CacheKey();
                });
            }
        }
    }
}
