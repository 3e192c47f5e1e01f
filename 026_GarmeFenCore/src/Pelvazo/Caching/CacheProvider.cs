using System;
using System.Threading;
using Pelvazo.Utilities;

namespace Pelvazo.Caching
{
    /// <summary>
    /// The shared and current-user caches of the cache provider CacheProviderService holds (the portal sets it at
    /// start; until then nothing is cached). A step may override the provider for its own execution flow
    /// (<see cref="OverrideCacheProvider"/>), e.g. with <see cref="NoResourceCacheProvider"/>.
    /// </summary>
    public static class CacheProvider
    {
        private static readonly AsyncLocal<ICacheProvider> Override = new AsyncLocal<ICacheProvider>();

        public static ICacheManager Shared => (Override.Value ?? CacheProviderService.CacheProvider).Shared;

        public static IUserCache CurrentUser => (Override.Value ?? CacheProviderService.CacheProvider).CurrentUser;

        /// <summary>The provider whose shared cache keeps no item depending on resources (set by the portal at start).</summary>
        public static IInternalCacheProvider NoResourceCacheProvider { get; set; }

        public static void SetDefaultCacheProvider(IInternalCacheProvider provider)
        {
            CacheProviderService.CacheProvider = new InternalCacheProviderAdapter(provider);
        }

        /// <summary>Uses <paramref name="provider"/> on the current execution flow until the result is disposed.</summary>
        public static IDisposable OverrideCacheProvider(IInternalCacheProvider provider)
        {
            var previous = Override.Value;
            Override.Value = new InternalCacheProviderAdapter(provider);
            return Disposable.Create(() => Override.Value = previous);
        }

        private class InternalCacheProviderAdapter : ICacheProvider
        {
            private readonly IInternalCacheProvider _provider;

            public InternalCacheProviderAdapter(IInternalCacheProvider provider)
            {
                _provider = provider;
            }

            public ICacheManager Shared => _provider.GetSharedCache();

            public IUserCache CurrentUser => _provider.GetCurrentUserCache();
        }
    }
}
