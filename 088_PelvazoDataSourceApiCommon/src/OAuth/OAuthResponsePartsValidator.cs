using Pelvazo.DataSource.Api.Common.Dto;
using Pelvazo.Time;

namespace Pelvazo.DataSource.Api.Common.OAuth
{
    /// <summary>
    /// Turns the parts of a token endpoint's answer into tokens: an access token must be present,
    /// lifetimes must be whole non-negative seconds, and the tokens count as received now.
    /// </summary>
    public class OAuthResponsePartsValidator
    {
        private readonly IClock _clock;

        public OAuthResponsePartsValidator(IClock clock)
        {
            _clock = clock;
        }

        public OAuthTokens Validate(string accessToken, long? accessTokenExpiresInSeconds, string refreshToken, long? refreshTokenExpiresInSeconds)
        {
            if (string.IsNullOrEmpty(accessToken))
                throw new OAuthTokenRefreshException("The token endpoint returned no access token");

            return new OAuthTokens
            {
                AccessToken = accessToken,
                AccessTokenExpiresInSeconds = Lifetime(accessTokenExpiresInSeconds, "access"),
                RefreshToken = string.IsNullOrEmpty(refreshToken) ? null : refreshToken,
                RefreshTokenExpiresInSeconds = Lifetime(refreshTokenExpiresInSeconds, "refresh"),
                ReceivedTime = _clock.UtcNow,
            };
        }

        private static uint? Lifetime(long? seconds, string tokenKind)
        {
            if (seconds is < 0 or > uint.MaxValue)
                throw new OAuthTokenRefreshException($"The token endpoint returned an invalid {tokenKind} token lifetime of {seconds} seconds");

            return (uint?)seconds;
        }
    }
}
