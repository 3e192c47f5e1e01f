/*
 * Holds an authenticated user's access and refresh tokens with their lifetimes in seconds, where
 * the refresh lifetime is optional, plus when they were authorized and received.
 */
using System;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.System
{
    public record AuthorizedTokens(
        string AuthenticatedUser,
        Guid AuthenticationId,
        DateTimeOffset AuthorizedTime,
        string AccessToken,
        string RefreshToken,
        int AccessTokenExpiresInSeconds,
        int? RefreshTokenExpiresInSeconds,
        DateTimeOffset ReceivedTime);
}
