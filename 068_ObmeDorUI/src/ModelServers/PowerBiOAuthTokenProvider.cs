/*
 * Hands out OAuth tokens for a stored token id, refreshing them through the refresh queue when the
 * access token is within a minute of expiring. The refresh posts a refresh-token grant, carrying
 * the Power BI application's id and secret, to the Microsoft identity platform's token endpoint.
 * It builds a new token set from the JSON reply, timestamped with the injected clock, so later
 * expiry checks use the same time source.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using ObmeDor.UI.Controllers;
using Newtonsoft.Json;
using GarmeFen.Core.OAuthTokens;
using GarmeFen.Core.Settings.New;
using Pelvazo.Time;

namespace ObmeDor.UI.ModelServers
{
    /// <summary>
    /// Provides Power BI OAuth tokens, refreshing them shortly before they expire.
    /// </summary>
    [InstancePerDependency]
    public class PowerBiOAuthTokenProvider : IPowerBiOAuthTokenProvider
    {
        public PowerBiOAuthTokenProvider(
            IOAuthTokenRefreshQueue oAuthTokenRefreshQueue,
            IHttpClientFactory httpClientFactory,
            IClock clock,
            ICachingOAuthTokensRepository oAuthTokensRepository,
            PowerBiApplicationId powerBiApplicationId,
            PowerBiApplicationSecret powerBiApplicationSecret)
        {
            _oAuthTokenRefreshQueue = oAuthTokenRefreshQueue;
            _httpClientFactory = httpClientFactory;
            _clock = clock;
            _oAuthTokensRepository = oAuthTokensRepository;
            _powerBiApplicationId = powerBiApplicationId;
            _powerBiApplicationSecret = powerBiApplicationSecret;
        }

        /// <summary>
        /// Example: tokens received at 10:00 with 3600 seconds expire at 11:00. At 10:58 the check
        /// compares 11:00 with 10:59 and returns the stored tokens; at 10:59:30 it compares 11:00
        /// with 11:00:30 and refreshes.
        /// </summary>
        public async Task<OAuthTokens.OAuthTokens> FreshTokens(OAuthTokenId tokenId, CancellationToken cancellationToken)
        {
            var tokens = _oAuthTokensRepository.GetOAuthTokens(tokenId).Tokens;

            if (TokensExpireAt(tokens) < _clock.UtcNow + TimeSpan.FromMinutes(1))
            {
                return await _oAuthTokenRefreshQueue.Refresh(tokens, tokenId, ct => RefreshTokens(tokens, ct), cancellationToken)
                                                    .ConfigureAwait(false);
            }

            return tokens;
        }

        private static DateTime TokensExpireAt(OAuthTokens.OAuthTokens tokens)
        {
            var receivedTime = tokens.ReceivedTime;
            // Requires the stored tokens to carry an expiry in seconds, which is counted from the
            // time they were received.
            return receivedTime.AddSeconds(tokens.AccessTokenExpiresInSeconds!.Value);
        }

        private async Task<OAuthTokens.OAuthTokens> RefreshTokens(OAuthTokens.OAuthTokens tokensToRefresh, CancellationToken cancellationToken)
        {
            using var httpClient = _httpClientFactory.CreateClient();

            var response = await httpClient.SendAsync(RefreshTokenRequest(tokensToRefresh.RefreshToken!), cancellationToken)
                                           .ConfigureAwait(false);
            // A non-success reply throws here, so no tokens are ever built from an error body.
            response.EnsureSuccessStatusCode();

            var tokens = JsonConvert.DeserializeObject<EntraTokenResponse>(await response.Content.ReadAsStringAsync().ConfigureAwait(false))!;

            // ReceivedTime is read after the response arrives, so the new expiry counts from the
            // moment of receipt.
            return new OAuthTokens.OAuthTokens(
                new AccessToken(tokens.AccessToken),
                tokens.ExpiresIn,
                new RefreshToken(tokens.RefreshToken),
                null,
                _clock.UtcNow);
        }

        private HttpRequestMessage RefreshTokenRequest(string refreshToken)
        {
            var request = new HttpRequestMessage(HttpMethod.Post, new Uri("https://login.microsoftonline.com/common/oauth2/v2.0/token"));

            // The grant fields are sent form-encoded in the POST body.
            request.Content = new FormUrlEncodedContent(
                new (string key, string value)[]
                {
                    ("client_id", _powerBiApplicationId),
                    ("client_secret", _powerBiApplicationSecret.Value),
                    ("grant_type", "refresh_token"),
                    ("refresh_token", refreshToken),
                }.Select(kvp => new KeyValuePair<string, string>(kvp.key, kvp.value)));

            return request;
        }

        private IOAuthTokenRefreshQueue _oAuthTokenRefreshQueue;
        private IHttpClientFactory _httpClientFactory;
        private IClock _clock;
        private ICachingOAuthTokensRepository _oAuthTokensRepository;
        private readonly PowerBiApplicationId _powerBiApplicationId;
        private readonly PowerBiApplicationSecret _powerBiApplicationSecret;
    }
}
