using System;

namespace Pelvazo.DataSource.Api.Common.OAuth
{
    /// <summary>
    /// The token endpoint refused the refresh, or answered with something that holds no usable
    /// access token.
    /// </summary>
    public class OAuthTokenRefreshException : Exception
    {
        public OAuthTokenRefreshException(string message) : base(message)
        {
        }
    }
}
