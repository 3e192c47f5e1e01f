/*
 * Gets Microsoft Graph access tokens by redeeming a stored refresh token, and reads the tenant id
 * from a stored access token. Both methods look up tokens by id in the caching repository.
 * GetAccessToken also reads the token type, which selects the app registration's client id and
 * secret. Unlike the Analysis Services provider, it posts on every call, with no expiry check or
 * refresh queue, and it asks for the Graph default scope.
 */
using System;
using System.IdentityModel.Tokens.Jwt;
using Newtonsoft.Json;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using System.Collections.Generic;
using GarmeFen.Core.OAuthTokens;
using ObmeDor.UI.Controllers;
using ObmeDor.UI.Controllers.Helper;

namespace ObmeDor.UI.ModelServers;

/// <summary>
/// Provides OAuth tokens specifically for Microsoft Graph API requests with appropriate scopes.
/// </summary>
[SingleInstance(As = new[] { typeof(IGraphApiOAuthTokenProvider) })]
public class GraphApiOAuthTokenProvider : IGraphApiOAuthTokenProvider
{
    private readonly IHttpClientFactory _httpClientFactory;
    private readonly ICachingOAuthTokensRepository _oAuthTokensRepository;
    private readonly IModelServerAppRegistration _modelServerAppRegistration;
    private const string GraphScope = "https://graph.microsoft.com/.default";

    public GraphApiOAuthTokenProvider(IHttpClientFactory httpClientFactory,
        ICachingOAuthTokensRepository oAuthTokensRepository,
        IModelServerAppRegistration modelServerAppRegistration)
    {
        _httpClientFactory = httpClientFactory;
        _oAuthTokensRepository = oAuthTokensRepository;
        _modelServerAppRegistration = modelServerAppRegistration;
    }

    public string GetTenantId(OAuthTokenId tokenId)
    {
        var tokens = _oAuthTokensRepository.GetOAuthTokens(tokenId).Tokens;
        // ReadJwtToken only decodes the token's segments; a string that is not a JWT makes it
        // throw.
        var accessToken = new JwtSecurityTokenHandler().ReadJwtToken((string)tokens.AccessToken);
        
        // The payload acts as a dictionary, so a token with no tid claim throws
        // KeyNotFoundException.
        return (string)accessToken.Payload["tid"];
    }

    public async Task<string> GetAccessToken(OAuthTokenId tokenId, CancellationToken cancellationToken)
    {
        var tokens = _oAuthTokensRepository.GetOAuthTokens(tokenId).Tokens;
        var tokenType = _oAuthTokensRepository.GetTokenType(tokenId);

        using var httpClient = _httpClientFactory.CreateClient();

        var response = await httpClient.SendAsync(GraphTokenRequest((string)tokens.RefreshToken, TabularServiceSerialization.Parse(tokenType)), cancellationToken)
            .ConfigureAwait(false);

        response.EnsureSuccessStatusCode();

        var tokenResponse =
            JsonConvert.DeserializeObject<EntraTokenResponse>(
                await response.Content.ReadAsStringAsync().ConfigureAwait(false));

        // Only the new access token is returned; the reply's refresh token and lifetime are not
        // written back to the repository.
        return tokenResponse!.AccessToken;
    }

    private HttpRequestMessage GraphTokenRequest(string refreshToken, TabularService service)
    {
        const string microsoftOnlineLoginUri = "https://login.microsoftonline.com/common/oauth2/v2.0/token";
        var (clientId, clientSecret) = _modelServerAppRegistration.AppRegistration(service);
        var tokenUrl = new Uri(microsoftOnlineLoginUri);

        // Uses the same form as the Analysis Services refresh request, plus the scope field set to
        // the Graph default scope.
        return new HttpRequestMessage(HttpMethod.Post, tokenUrl)
        {
            Content = new FormUrlEncodedContent(new Dictionary<string, string>
            {
                ["client_id"] = clientId,
                ["client_secret"] = clientSecret,
                ["grant_type"] = "refresh_token",
                ["refresh_token"] = refreshToken,
                ["scope"] = GraphScope
            })
        };
    }
}
