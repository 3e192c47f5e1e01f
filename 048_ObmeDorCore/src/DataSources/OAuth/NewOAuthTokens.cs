/*
 * Holds a freshly received access token, an optional refresh token, their optional lifetimes in
 * seconds and when they were received.
 */
using GarmeFen.Core.OAuthTokens;

namespace ObmeDor.Core.DataSources.OAuth;

public record NewOAuthTokens(
    GarmeFen.Core.OAuthTokens.AccessToken AccessToken,
    uint? AccessTokenExpiresInSeconds,
    GarmeFen.Core.OAuthTokens.RefreshToken? RefreshToken,
    uint? RefreshTokenExpiresInSeconds,
    DateTime ReceivedTime);
