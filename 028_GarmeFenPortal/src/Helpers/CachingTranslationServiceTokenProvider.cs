/*
 * Returns translation service tokens from the shared cache under one fixed key, and calls the
 * uncached inner provider only when no token is cached. The class is registered as a single
 * instance, and a fetched token is stored back so that later calls reuse it until it expires.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using Pelvazo.Caching;
using Pelvazo.Text;
using GarmeFen.Portal.Controllers;

namespace GarmeFen.Portal.Helpers
{
    [SingleInstance(As = new[] { typeof(ITranslationServiceTokenProvider) })]
    public class CachingTranslationServiceTokenProvider : ITranslationServiceTokenProvider
    {
        public const string TranslationServiceTokenCacheKey = "TranslationServiceToken";
        // Caps how long one fetched token is reused before the next miss fetches a fresh one.
        private static readonly TimeSpan TokenCacheTimeout = TimeSpan.FromMinutes(9);

        private IUncachedTranslationServiceTokenProvider innerProvider;
        private ICacheProvider cacheProvider;

        public CachingTranslationServiceTokenProvider(IUncachedTranslationServiceTokenProvider inner, ICacheProvider cache)
        {
            innerProvider = inner;
            cacheProvider = cache;
        }

        public async Task<string> GetToken(CancellationToken cancellationToken)
        {
            var cachedToken = cacheProvider.Shared[TranslationServiceTokenCacheKey] as string;
            // Only a non-empty cached string counts as a hit; anything else falls through to the
            // inner provider.
            if (cachedToken.IsNotEmpty())
                return cachedToken;

            // Only this inner call receives the cancellation token; the cache lookup and insert
            // don't observe it.
            var token = await innerProvider.GetToken(cancellationToken);
            // Absolute expiry of nine minutes from each insert; the entry also depends on the
            // database cache dependency.
            cacheProvider.Shared.Insert(TranslationServiceTokenCacheKey, token, CacheDependencies.Database, CacheExpireType.Absolute, TokenCacheTimeout);
            return token;
        }
    }
}
