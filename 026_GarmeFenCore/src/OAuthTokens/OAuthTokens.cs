using System;

namespace GarmeFen.Core.OAuthTokens;

/// <summary>
/// Tokens stored for or refreshed from an OAuth token id. Expiry fields hold lifetimes in seconds from
/// ReceivedTime, null when the endpoint gave none. Same shape as ObmeDor.Core.DataSources.OAuth.OAuthTokens
/// (048), which the portal-side token providers and repositories here name in this namespace.
/// </summary>
public record OAuthTokens(
    AccessToken AccessToken,
    uint? AccessTokenExpiresInSeconds,
    RefreshToken RefreshToken,
    uint? RefreshTokenExpiresInSeconds,
    DateTime ReceivedTime);
