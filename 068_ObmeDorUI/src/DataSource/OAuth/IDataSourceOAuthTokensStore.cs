/*
 * Declares per-token operations keyed by OAuthTokenId. Reads return a token's name, its
 * user-authorized tokens or its code verifier. Writes create a pending entry, set initial tokens
 * with a name, replace them with refreshed tokens, or delete entries.
 */
using System.Collections.Generic;
using NodaTime;
using ObmeDor.Core.DataSources.OAuth;
using ObmeDor.Core.Source;
using GarmeFen.Core.OAuthTokens;
using OAuthTokens = GarmeFen.Core.OAuthTokens.OAuthTokens;
using UserAuthorizedTokens = GarmeFen.Core.OAuthTokens.UserAuthorizedTokens;

namespace ObmeDor.UI.DataSource.OAuth;

/// <summary>
///     Stores OAuth tokens for data sources.
/// </summary>
public interface IDataSourceOAuthTokensStore
{
    string GetTokenName(OAuthTokenId tokenId);

    UserAuthorizedTokens GetOAuthTokens(OAuthTokenId tokenId);

    string GetCodeVerifier(OAuthTokenId tokenId);

    /// <summary>
    /// Takes no tokens, only the creation instant, creator, data source type and code verifier,
    /// which GetCodeVerifier can later read by the same id.
    /// </summary>
    void CreatePendingTokens(Instant createdAt, string createdBy, string dataSourceType, OAuthTokenId tokenId, string codeVerifier);

    void SetInitialTokens(UserAuthorizedTokens tokens, string tokenName, OAuthTokenId tokenId);

    /// <summary>
    /// The ids to keep arrive as a read-only list, and a sequence of token ids comes back.
    /// </summary>
    IEnumerable<OAuthTokenId> DeleteUnusedTokens(IReadOnlyList<OAuthTokenId> tokensToKeep);

    void SetRefreshedTokens(OAuthTokenId tokenId, OAuthTokens refreshedToken);
}
