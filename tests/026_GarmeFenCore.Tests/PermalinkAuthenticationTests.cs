using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Security;
using Pelvazo.Caching;
using Xunit;

namespace GarmeFen.Core.Tests
{
    public class PermalinkAuthenticationTests
    {
        [Fact]
        public void A_known_link_signs_in_as_a_permalink_user_of_its_resource_and_other_identities_get_none()
        {
            var resourceId = Guid.NewGuid();
            var store = new MemoryPermalinkStore();
            // The store holds a single record, so "abcd2345" is the only link id that can resolve,
            // and it maps to resourceId.
            store.Set(new PermalinkRecord { LinkId = "abcd2345", Slug = "sales", ResourceId = resourceId });
            var authentication = new PermalinkAuthentication(new PermalinksRepository(store));

            var identity = authentication.PermalinkIdentity("abcd2345");
            // The identity goes into a ClaimsPrincipal and is read back through its Identity
            // property, so the user is resolved from the identity as a caller would see it.
            var user = authentication.PermalinkUser(new ClaimsPrincipal(identity).Identity);

            // IsType fails unless the resolved user id is a PermalinkUserId, and it returns the
            // cast id so the next asserts can read its resource and link.
            var id = Assert.IsType<PermalinkUserId>(user.Id);
            Assert.Equal(resourceId, id.ResourceId);
            Assert.Equal("abcd2345", id.LinkId);
            // A link id with no stored record gives a null identity, not an exception.
            Assert.Null(authentication.PermalinkIdentity("unknown1"));
            // A cookie identity carrying the same name claim still gets no user, so a matching
            // name alone is not enough to become a permalink user.
            Assert.Null(authentication.PermalinkUser(new ClaimsIdentity(new[] { new Claim(ClaimTypes.Name, identity.Name) }, "Cookies")));
        }

        /// <summary>
        /// Records every key passed to any Insert overload, in call order. Its indexer always
        /// returns null and Remove does nothing, so only the recorded keys show what reached the
        /// cache.
        /// </summary>
        private class Counting : ICacheManager
        {
            public readonly List<string> Keys = new();
            public object this[string key] => null;
            public void Insert(string key, object value, PelvazoCacheDependency dependency) => Keys.Add(key);
            public void Insert(string key, object value, PelvazoCacheDependency dependency, CacheExpireType expireType) => Keys.Add(key);
            public void Insert(string key, object value, PelvazoCacheDependency dependency, CacheExpireType expireType, TimeSpan timeoutOverride) => Keys.Add(key);
            public void Insert(string key, object value, PelvazoCacheDependency dependency, CacheExpireType expireType, System.Web.Caching.CacheItemRemovedCallback callback) => Keys.Add(key);
            public void Insert(string key, object value, PelvazoCacheDependency dependency, CacheExpireType expireType, TimeSpan timeoutOverride, System.Web.Caching.CacheItemRemovedCallback callback) => Keys.Add(key);
            public void Insert(string key, object value, PelvazoCacheDependency dependency, CacheExpireType expireType, TimeSpan timeoutOverride, System.Web.Caching.CacheItemRemovedCallback callback, System.Web.Caching.CacheItemPriority priority) => Keys.Add(key);
            public void Remove(string key) { }
        }

        /// <summary>
        /// Hands out the same manager as the shared cache and, wrapped in a UserCache, as the
        /// current user's cache.
        /// </summary>
        private class Provider : IInternalCacheProvider
        {
            public ICacheManager Cache;
            public ICacheManager GetSharedCache() => Cache;
            public IUserCache GetCurrentUserCache() => new UserCache(Cache, "u");
        }

        [Fact]
        public void Under_the_no_resource_override_resource_items_are_not_cached_and_the_default_comes_back_after()
        {
            var inner = new Counting();
            var shared = new Provider { Cache = inner };
            CacheProvider.SetDefaultCacheProvider(shared);
            // The override wraps the same recording manager in a FilteredCacheManager for
            // CacheDependencies.Resource, so anything it lets through still shows up in
            // inner.Keys.
            var noResource = new Provider { Cache = new FilteredCacheManager(inner, CacheDependencies.Resource) };

            using (CacheProvider.OverrideCacheProvider(noResource))
            {
                // The dependency is Resource combined by Or with Cube, and this key never reaches
                // inner, so an item is filtered out when any part of its dependency is Resource.
                CacheProvider.Shared.Insert("resource", 1, CacheDependencies.Resource.Or(CacheDependencies.Cube));
                CacheProvider.Shared.Insert("language", 2, CacheDependencies.Language);
            }
            // Disposing the override restores the default provider, so this Resource item is
            // recorded even though its dependency is Resource.
            CacheProvider.Shared.Insert("after", 3, CacheDependencies.Resource);

            // The static provider is cleared before the assert, so it is reset even when the
            // assert fails.
            CacheProviderService.CacheProvider = null;

            // The expected order shows that "resource" was dropped, while "language" and "after"
            // were recorded in the order they were inserted.
            Assert.Equal(new[] { "language", "after" }, inner.Keys);
        }
    }
}
