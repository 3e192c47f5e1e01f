/*
 * Returns Power BI OAuth tokens for a stored token id and refreshes them when they are within a
 * minute of expiry. FreshTokens reads the cached tokens and computes their expiry. When a refresh
 * is due, it hands the token set to the refresh queue with RefreshTokens as the callback.
 * RefreshTokens posts a refresh_token grant to the Microsoft identity platform token endpoint,
 * using the application's client id and secret. It then builds a new token set stamped with the
 * current clock time.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using System.Threading;
using System.Linq;
using Newtonsoft.Json;
using ObmeDor.UI.Controllers;
using GarmeFen.Core.Http;
using GarmeFen.Core.OAuthTokens;
using Autofac.AttributeExtensions;
using Pelvazo.Time;
using System.Collections.Generic;
using GarmeFen.Core.Settings.New;
using IHttpClientFactory = GarmeFen.Core.Http.IHttpClientFactory;

namespace ObmeDor.UI.ModelServers
{
	[InstancePerDependency]
	public class PowerBiPowerBiOAuthTokenProvider : IPowerBiOAuthTokenProvider
	{
		private readonly IOAuthTokenRefreshQueue oAuthTokenRefreshQueue;
		private readonly IHttpClientFactory httpClientFactory;
		private readonly IClock clock;
		private readonly ICachingOAuthTokensRepository oAuthTokensRepository;
		private readonly PowerBiApplicationId powerBiApplicationId;
		private readonly PowerBiApplicationSecret powerBiApplicationSecret;

		public PowerBiPowerBiOAuthTokenProvider(IOAuthTokenRefreshQueue oAuthTokenRefreshQueue, IHttpClientFactory httpClientFactory, IClock clock, ICachingOAuthTokensRepository oAuthTokensRepository, PowerBiApplicationId powerBiApplicationId, PowerBiApplicationSecret powerBiApplicationSecret)
		{
			this.oAuthTokenRefreshQueue = oAuthTokenRefreshQueue;
			this.httpClientFactory = httpClientFactory;
			this.clock = clock;
			this.oAuthTokensRepository = oAuthTokensRepository;
			this.powerBiApplicationId = powerBiApplicationId;
			this.powerBiApplicationSecret = powerBiApplicationSecret;
		}

		public async Task<OAuthTokens> FreshTokens(OAuthTokenId tokenId, CancellationToken cancellationToken)
		{
			var tokens = oAuthTokensRepository.GetOAuthTokens(tokenId).Tokens;
			var tokensExpireAt = TokensExpireAt(tokens);
			// Refreshes one minute early. Tokens received at 12:00 with a lifetime of 3600 seconds
			// expire at 13:00, so any call after 12:59 triggers a refresh.
			if (tokensExpireAt < clock.UtcNow + TimeSpan.FromMinutes(1))
			{
				return await oAuthTokenRefreshQueue.Refresh(tokens, tokenId, ct => RefreshTokens(tokens, ct), cancellationToken).ConfigureAwait(false);
			}
			return tokens;
		}

		private static DateTime TokensExpireAt(OAuthTokens tokens)
		{
			// Expiry is the received time plus the access-token lifetime in seconds, so both must
			// be present on the stored tokens.
			return tokens.ReceivedTime.AddSeconds(tokens.AccessTokenExpiresInSeconds.Value);
		}

		private async Task<OAuthTokens> RefreshTokens(OAuthTokens tokensToRefresh, CancellationToken cancellationToken)
		{
			using var httpClient = httpClientFactory.Create();
			// The response status is checked before the body is deserialized.
			using var response = await httpClient.SendAsync(RefreshTokenRequest((string)tokensToRefresh.RefreshToken), cancellationToken).ConfigureAwait(false);
			response.EnsureSuccessStatusCode();
			var json = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
			var tokenResponse = JsonConvert.DeserializeObject<EntraTokenResponse>(json);
			// The new lifetime counts from the moment the response has been read, not from when
			// the request was sent.
			return new OAuthTokens(new AccessToken(tokenResponse.AccessToken), tokenResponse.ExpiresIn, new RefreshToken(tokenResponse.RefreshToken), null, clock.UtcNow);
		}

		private HttpRequestMessage RefreshTokenRequest(string refreshToken)
		{
			var req = new HttpRequestMessage(HttpMethod.Post, new Uri("https://login.microsoftonline.com/common/oauth2/v2.0/token"));
			// The tuples are converted to KeyValuePair pairs because FormUrlEncodedContent takes a
			// sequence of string key/value pairs.
			req.Content = new FormUrlEncodedContent(new[]
				{
					("client_id",     (string)powerBiApplicationId),
					("client_secret", powerBiApplicationSecret.Value.Value),
					("grant_type",    "refresh_token"),
					("refresh_token", refreshToken)
				}.Select(kvp => new KeyValuePair<string, string>(kvp.Item1, kvp.Item2))
			);
			return req;
		}
	}
}
