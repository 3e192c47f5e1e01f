/*
 * Converts OAuth tokens between the data source API DTO and the core token types, in both
 * directions. Token strings are wrapped in or cast out of the core AccessToken and RefreshToken
 * types, while expiry seconds and the received time are copied across.
 */
using System;
using GarmeFen.Core.OAuthTokens;
using Pelvazo.DataSource.Api.Common.Dto;
using ObmeDor.Core.DataSources.OAuth;
using Pelvazo.Primitives;
using Pelvazo.Utilities;
using OAuthTokens = Pelvazo.DataSource.Api.Common.Dto.OAuthTokens;
using AccessToken = GarmeFen.Core.OAuthTokens.AccessToken;
using RefreshToken = GarmeFen.Core.OAuthTokens.RefreshToken;

namespace ObmeDor.UI.DataSource.OAuth
{
	public static class OAuthTokensExtensions
	{
		public static NewOAuthTokens FromDataSourceApi(this OAuthTokens oAuthTokens)
		{
			// The access token is always wrapped, but the refresh token goes through Safe, so the
			// refresh token is handled as optional.
			return new NewOAuthTokens(
				new AccessToken(oAuthTokens.AccessToken),
				oAuthTokens.AccessTokenExpiresInSeconds,
				oAuthTokens.RefreshToken.Safe(rt => new RefreshToken(rt)),
				oAuthTokens.RefreshTokenExpiresInSeconds,
				oAuthTokens.ReceivedTime ?? DateTime.UtcNow);
		}

		public static OAuthTokens ToDataSourceApi(this GarmeFen.Core.OAuthTokens.OAuthTokens newOAuthTokens)
		{
			return new OAuthTokens
			{
				AccessToken = (string)newOAuthTokens.AccessToken,
				AccessTokenExpiresInSeconds = newOAuthTokens.AccessTokenExpiresInSeconds,
				RefreshToken = (string)newOAuthTokens.RefreshToken,
				RefreshTokenExpiresInSeconds = newOAuthTokens.RefreshTokenExpiresInSeconds,
				ReceivedTime = newOAuthTokens.ReceivedTime
			};
		}
	}
}
