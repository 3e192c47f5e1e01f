/*
 * Declares the same members as IOAuthTokensRepository as a separate caching contract over stored
 * OAuth tokens.
 */
using System.Collections.Generic;
using NodaTime;

namespace GarmeFen.Core.OAuthTokens;

public interface ICachingOAuthTokensRepository
{
    string GetTokenName(OAuthTokenId tokenId);
    string GetTokenType(OAuthTokenId tokenId);
    UserAuthorizedTokens GetOAuthTokens(OAuthTokenId tokenId);
    string GetCodeVerifier(OAuthTokenId tokenId);

    /// <summary>
    /// Records creation data and a code verifier without tokens; SetInitialTokens supplies tokens
    /// and a name for the same id.
    /// </summary>
    void CreatePendingTokens(Instant createdAt, string createdBy, string type, OAuthTokenId tokenId, string codeVerifier);
    void SetInitialTokens(UserAuthorizedTokens tokens, string tokenName, OAuthTokenId tokenId);
    /// <summary>
    /// Takes the ids to keep and returns a sequence of token ids.
    /// </summary>
    IEnumerable<OAuthTokenId> DeleteUnusedTokens(IReadOnlyList<OAuthTokenId> tokensToKeep);
    void SetRefreshedTokens(OAuthTokenId tokenId, OAuthTokens refreshedToken);
    void RevokeToken(OAuthTokenId tokenId);
}
