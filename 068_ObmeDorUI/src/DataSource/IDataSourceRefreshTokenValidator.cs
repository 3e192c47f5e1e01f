/*
 * Declares a synchronous choice of OAuthTokens from newly refreshed tokens and the previous
 * refresh token.
 */
using GarmeFen.Core.OAuthTokens;
using ObmeDor.Core.DataSources.OAuth;
using OAuthTokens = GarmeFen.Core.OAuthTokens.OAuthTokens;
using RefreshToken = GarmeFen.Core.OAuthTokens.RefreshToken;

namespace ObmeDor.UI.DataSource;

public interface IDataSourceRefreshTokenValidator
{
    OAuthTokens GetValidRefreshToken(NewOAuthTokens refreshedTokens, RefreshToken previousRefreshToken);
}
