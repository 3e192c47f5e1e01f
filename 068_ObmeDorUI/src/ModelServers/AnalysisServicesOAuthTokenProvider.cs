/*
 * Supplies OAuth tokens for Analysis Services and refreshes them at the Microsoft identity
 * platform's v2 token endpoint when they are close to expiry. FreshTokens reads the stored tokens
 * and their type from the caching repository. If the tokens expire within a minute, it passes a
 * refresh delegate to the refresh queue and returns whatever the queue produces. The delegate
 * sends a form-encoded refresh_token request, using the client id and secret from the app
 * registration for the tabular service named by the token type. It then turns the JSON reply into
 * new tokens stamped with the clock's current time.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using GarmeFen.Core.OAuthTokens;
using ObmeDor.UI.Controllers;
using ObmeDor.UI.Controllers.Helper;
using Pelvazo.Time;

namespace ObmeDor.UI.ModelServers;

[SingleInstance(As = new[] { typeof(IAnalysisServicesOAuthTokenProvider) })]
public class AnalysisServicesOAuthTokenProvider : IAnalysisServicesOAuthTokenProvider
{
    private readonly IOAuthTokenRefreshQueue _oAuthTokenRefreshQueue;
    private readonly IHttpClientFactory _httpClientFactory;
    private readonly IClock _clock;
    private readonly ICachingOAuthTokensRepository _oAuthTokensRepository;
    private readonly IModelServerAppRegistration _modelServerAppRegistration;

    public AnalysisServicesOAuthTokenProvider(IOAuthTokenRefreshQueue oAuthTokenRefreshQueue,
        IHttpClientFactory httpClientFactory, IClock clock, ICachingOAuthTokensRepository oAuthTokensRepository,
        IModelServerAppRegistration modelServerAppRegistration)
    {
        _oAuthTokenRefreshQueue = oAuthTokenRefreshQueue;
        _httpClientFactory = httpClientFactory;
        _clock = clock;
        _oAuthTokensRepository = oAuthTokensRepository;
        _modelServerAppRegistration = modelServerAppRegistration;
    }

    public async Task<OAuthTokens> FreshTokens(OAuthTokenId tokenId, CancellationToken cancellationToken)
    {
        var tokens = _oAuthTokensRepository.GetOAuthTokens(tokenId).Tokens;
        var tokenType = _oAuthTokensRepository.GetTokenType(tokenId);

        // Refreshes one minute early. Tokens received at 10:00:00 with 3600 seconds to live expire
        // at 11:00:00. At 10:59:30 the deadline of 11:00:30 is past that, so a refresh starts; at
        // 10:58:00 the stored tokens are returned as they are.
        if (TokensExpireAt(tokens) < _clock.UtcNow + TimeSpan.FromMinutes(1))
        {
            return await _oAuthTokenRefreshQueue.Refresh(
                tokens,
                tokenId,
                ct => RefreshTokens(tokenType, tokens, ct),
                cancellationToken).ConfigureAwait(false);
        }
        else
        {
            return tokens;
        }
    }

    // Expiry is the receipt time plus the lifetime in seconds; tokens without a lifetime make
    // Value throw InvalidOperationException.
    private static DateTime TokensExpireAt(OAuthTokens tokens) =>
        tokens.ReceivedTime.AddSeconds(tokens.AccessTokenExpiresInSeconds!.Value);

    private async Task<OAuthTokens> RefreshTokens(string tokenType, OAuthTokens tokens, CancellationToken cancellationToken)
    {
        using var httpClient = _httpClientFactory.CreateClient();

        var response = await httpClient.SendAsync(RefreshTokenRequest((string)tokens.RefreshToken, TabularServiceSerialization.Parse(tokenType)), cancellationToken)
            .ConfigureAwait(false);
        // A non-success status throws HttpRequestException before any body is read.
        response.EnsureSuccessStatusCode();

        var tokenResponse =
            JsonConvert.DeserializeObject<EntraTokenResponse>(
                await response.Content.ReadAsStringAsync().ConfigureAwait(false));

        // ReceivedTime is set to now, so the next expiry check measures the new lifetime from this
        // refresh.
        return new OAuthTokens(
            new AccessToken(tokenResponse!.AccessToken),
            tokenResponse.ExpiresIn,
            new RefreshToken(tokenResponse.RefreshToken),
            default,
            _clock.UtcNow);
    }

    private HttpRequestMessage RefreshTokenRequest(string refreshToken, TabularService service)
    {
        var (clientId, clientSecret) = _modelServerAppRegistration.AppRegistration(service);

        const string microsoftOnlineLoginUri = "https://login.microsoftonline.com/common/oauth2/v2.0/token";
        var tokenUrl = new Uri(microsoftOnlineLoginUri);

        return new HttpRequestMessage(HttpMethod.Post, tokenUrl)
        {
            Content = new FormUrlEncodedContent(new (string, string)[]
            {
                new("client_id", clientId),
                new("client_secret", clientSecret),
                new("grant_type", "refresh_token"),
                new("refresh_token", refreshToken)
            }.Select(kvp => new KeyValuePair<string, string>(kvp.Item1, kvp.Item2)))
        };
    }
}
