/*
 * Read-through cache around another OAuth token repository, shared by all servers through the
 * service bus. Token names and token sets are cached in the shared cache under per-token keys.
 * Reads of the token type and the code verifier always go to the inner repository. Each write goes
 * to the inner repository first and then invalidates that token: the entries are removed locally,
 * and an OAuthTokenChangedEvent is broadcast. Other machines handle the event by dropping the same
 * keys, and the machine that sent it ignores its own event.
 */
using NodaTime;
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.BackgroundTasks;
using Pelvazo.Caching;
using GarmeFen.Core.OAuthTokens;
using Pelvazo.ServiceBus.Api;

namespace ObmeDor.UI.DataSource.OAuth
{
    /// <summary>
    /// A single instance fills both roles, so the object that serves reads also receives the bus
    /// events that clear its cache.
    /// </summary>
    [SingleInstance(As = new[] { typeof(ICachingOAuthTokensRepository), typeof(IBusEventListener<IOAuthTokenChangedEvent>) })]
    public class CachingDataSourceOAuthTokensStore : ICachingOAuthTokensRepository, IBusEventListener<IOAuthTokenChangedEvent>
    {
        private readonly IOAuthTokensRepository inner;
        private readonly IServerNameChecker serverNameChecker;
        private readonly IServiceBus serviceBus;
        private readonly ICacheProvider cache;

        public CachingDataSourceOAuthTokensStore(IOAuthTokensRepository inner, IServerNameChecker serverNameChecker, IServiceBus serviceBus, ICacheProvider cache)
        {
            this.inner = inner;
            this.serverNameChecker = serverNameChecker;
            this.serviceBus = serviceBus;
            this.cache = cache;
        }

        // On a miss, the name is loaded from the inner repository and inserted with manual
        // dependencies. It stays cached until RemoveFromCache or Handle removes it.
        public string GetTokenName(OAuthTokenId tokenId)
        {
            var tokenNameCacheKey = GetTokenNameCacheKey(tokenId);

            // try reading from cache
            var tokenName = cache.Shared[tokenNameCacheKey] as string;
            if (tokenName != null) return tokenName;

            // not there, get from inner
            tokenName = inner.GetTokenName(tokenId);
            cache.Shared.Insert(tokenNameCacheKey, tokenName, CacheDependencies.Manual);
            return tokenName;
        }

        public UserAuthorizedTokens GetOAuthTokens(OAuthTokenId tokenId)
        {
            var tokenCacheKey = GetTokenCacheKey(tokenId);

            // try reading from cache
            var tokens = cache.Shared[tokenCacheKey] as UserAuthorizedTokens;
            if (tokens != null) return tokens;

            // not there, get from inner
            tokens = inner.GetOAuthTokens(tokenId);
            cache.Shared.Insert(tokenCacheKey, tokens, CacheDependencies.Manual);
            return tokens;
        }

        // Not cached, like the code verifier.
        public string GetTokenType(OAuthTokenId tokenId) => inner.GetTokenType(tokenId);

        // The inner call runs before invalidation, so if the store throws, nothing is broadcast
        // and the cached entries stay as they were.
        public void RevokeToken(OAuthTokenId tokenId)
        {
            inner.RevokeToken(tokenId);
            RemoveFromCache(tokenId);
        }

        public string GetCodeVerifier(OAuthTokenId tokenId)
        {
            return inner.GetCodeVerifier(tokenId);
        }

        public void CreatePendingTokens(
            Instant createdAt,
            string createdBy,
            string type,
            OAuthTokenId tokenId,
            string codeVerifier)
        {
            inner.CreatePendingTokens(createdAt, createdBy, type, tokenId, codeVerifier);
            RemoveFromCache(tokenId);
        }

        public void SetInitialTokens(UserAuthorizedTokens tokens, string tokenName, OAuthTokenId tokenId)
        {
            inner.SetInitialTokens(tokens, tokenName, tokenId);
            RemoveFromCache(tokenId);
        }

        public IEnumerable<OAuthTokenId> DeleteUnusedTokens(IReadOnlyList<OAuthTokenId> tokensToKeep)
        {
            // ToList runs the inner deletion once. The same list then invalidates each deleted
            // token and is returned to the caller.
            var deletedTokens = inner.DeleteUnusedTokens(tokensToKeep).ToList();
            deletedTokens.ForEach(RemoveFromCache);
            return deletedTokens;
        }

        public void SetRefreshedTokens(OAuthTokenId tokenId, OAuthTokens refreshedToken)
        {
            inner.SetRefreshedTokens(tokenId, refreshedToken);
            RemoveFromCache(tokenId);
        }

        #region IBusEventListener implementation
        // Removes both keys for a token changed on another machine. This machine's own broadcasts
        // are skipped by comparing machine names.
        public void Handle(IOAuthTokenChangedEvent busEvent)
        {
            // no work necessary, this machine already removed the entry from its cache
            if (serverNameChecker.MatchesThisMachine(busEvent.SourceMachineName)) return;

            cache.Shared.Remove(GetTokenCacheKey(busEvent.TokenId));
            cache.Shared.Remove(GetTokenNameCacheKey(busEvent.TokenId));
        }
        #endregion

        private void RemoveFromCache(OAuthTokenId tokenId)
        {
            // The event carries this machine's name so that Handle on this machine can recognize
            // its own broadcast.
            serviceBus.Broadcast(new OAuthTokenChangedEvent(tokenId, serverNameChecker.CurrentMachineName));
            cache.Shared.Remove(GetTokenCacheKey(tokenId));
            cache.Shared.Remove(GetTokenNameCacheKey(tokenId));
        }

        // Example: a token whose Guid is G is cached under "OAuthTokens_G" and its name under
        // "OAuthTokensName_G".
        private static string GetTokenCacheKey(OAuthTokenId tokenId) => $"OAuthTokens_{(Guid)tokenId}";

        private static string GetTokenNameCacheKey(OAuthTokenId tokenId) => $"OAuthTokensName_{(Guid)tokenId}";
    }
}
