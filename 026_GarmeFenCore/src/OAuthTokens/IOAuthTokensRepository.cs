/*
 * Contract for stored OAuth tokens by id: read name, type, tokens and code verifier; create
 * pending, set initial, refresh, revoke, or delete unused.
 */
using System.Collections.Generic;
using NodaTime;

namespace GarmeFen.Core.OAuthTokens;

public interface IOAuthTokensRepository
{
    string GetTokenName(OAuthTokenId tokenId);
    string GetTokenType(OAuthTokenId tokenId);
    UserAuthorizedTokens GetOAuthTokens(OAuthTokenId tokenId);
    string GetCodeVerifier(OAuthTokenId tokenId);
    /// <summary>
    /// Stores only creation time, creator, type and code verifier; tokens and a name arrive through
    /// SetInitialTokens.
    /// </summary>
    void CreatePendingTokens(Instant createdAt, string createdBy, string type, OAuthTokenId tokenId, string codeVerifier);
    void SetInitialTokens(UserAuthorizedTokens tokens, string tokenName, OAuthTokenId tokenId);
    /// <summary>
    /// Receives the ids to keep and returns a sequence of token ids.
    /// </summary>
    IEnumerable<OAuthTokenId> DeleteUnusedTokens(IReadOnlyList<OAuthTokenId> tokensToKeep);
    void SetRefreshedTokens(OAuthTokenId tokenId, OAuthTokens refreshedToken);
    void RevokeToken(OAuthTokenId tokenId);
}
