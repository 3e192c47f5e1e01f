using System;

namespace Pelvazo.DataSource.Api.Common.Dto
{
    /// <summary>
    /// Tokens from an OAuth token endpoint. Expiry values are lifetimes in seconds from ReceivedTime;
    /// null means the endpoint gave none. RefreshToken is null when none was issued.
    /// </summary>
    public class OAuthTokens
    {
        public string AccessToken { get; set; }

        public uint? AccessTokenExpiresInSeconds { get; set; }

        public string RefreshToken { get; set; }

        public uint? RefreshTokenExpiresInSeconds { get; set; }

        public DateTime? ReceivedTime { get; set; }
    }
}
