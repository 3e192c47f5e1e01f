/*
 * Finishes the sign-in that ModelServerOAuthLoginController.LoginUrl starts: the identity provider
 * redirects back with an authorization code and the state string built there. The state is parsed
 * to recover the view state key, token id and service, and the code is exchanged at the Microsoft
 * identity platform token endpoint. The resulting tokens are stored under the token id reserved at
 * login, and the resource's cube or warehouse connection is pointed at that id. A
 * ModelServerOAuthTokensGrantedEvent is then pushed to the client and the CloseWindow view is
 * rendered.
 */
using ObmeDor.UI.Helper;
using Pelvazo.DataSourceProcess.Api.Dto;
using System;
using System.Collections.Generic;
using System.IdentityModel.Tokens.Jwt;
using System.Linq;
using System.Net.Http;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Mvc;
using Newtonsoft.Json;
using Pelvazo.Attributes;
using ObmeDor.UI.Resources;
using Pelvazo.Text;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.ClientMessaging;
using Pelvazo.Web.Core.Routing;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Resources;
using GarmeFen.Core.OAuthTokens;
using Pelvazo.Collections;
using ObmeDor.UI.Controllers.Helper;
using ObmeDor.UI.ModelServers;
using Pelvazo.Web.Core.Models;
using OAuthUser = GarmeFen.Core.OAuthTokens.OAuthUser;

namespace ObmeDor.UI.Controllers;

[TypeScriptService]
[PelvazoRoute(null, OrganizationRoute = true, NoAntiForgery = true)]
public class ModelServerOAuthController : Controller
{
    private readonly IOAuthLoginStateProvider _oAuthLoginStateProvider;
    private readonly IViewStateMessageSender _viewStateMessageSender;
    private readonly IViewStateRepository _viewStateRepository;
    private readonly IHttpClientFactory _httpClientFactory;
    /// <summary>
    /// Shared with the login controller: pending tokens are created there under an OAuthTokenId,
    /// and the final tokens are written here under the same id.
    /// </summary>
    private readonly ICachingOAuthTokensRepository _oAuthTokensRepository;
    private readonly NodaTime.IClock _clock;
    private readonly ApiServiceEndPoints _apiServiceEndPoints;
    private readonly IModelServerAppRegistration _modelServerAppRegistration;

    public ModelServerOAuthController(
        IOAuthLoginStateProvider oAuthLoginStateProvider,
        IViewStateMessageSender viewStateMessageSender,
        IViewStateRepository viewStateRepository,
        IHttpClientFactory httpClientFactory,
        ICachingOAuthTokensRepository oAuthTokensRepository,
        NodaTime.IClock clock,
        ApiServiceEndPoints apiServiceEndPoints,
        IModelServerAppRegistration modelServerAppRegistration)
    {
        _oAuthLoginStateProvider = oAuthLoginStateProvider;
        _viewStateMessageSender = viewStateMessageSender;
        _viewStateRepository = viewStateRepository;
        _httpClientFactory = httpClientFactory;
        _oAuthTokensRepository = oAuthTokensRepository;
        _clock = clock;
        _apiServiceEndPoints = apiServiceEndPoints;
        _modelServerAppRegistration = modelServerAppRegistration;
    }

    public async Task<ActionResult> ModelServer(string code, string state, CancellationToken cancellationToken)
    {
        var dataSourceOAuthRedirectState = _oAuthLoginStateProvider.ParseState<ModelServerOAuthRedirectState>(state);
        // The pattern match fails both when nothing is stored under the key and when the stored
        // view state is of another type; either case ends the callback with
        // ModelServerResourceNotFoundException.
        if (_viewStateRepository.Load(dataSourceOAuthRedirectState.ViewStateKey) is not ModellerResourceViewState<MicrosoftModelServerResource> viewState)
        {
            throw new ModelServerResourceNotFoundException();
        }

        var resource = viewState.Resource;

        using var client = _httpClientFactory.CreateClient();
        var tokenResponse = await client.SendAsync(TokenRequest(code, dataSourceOAuthRedirectState.Service), cancellationToken);
        // The body is read before the status check so that a failed exchange reports the
        // provider's error text in the exception message.
        var tokenString = await tokenResponse.Content.ReadAsStringAsync();
        if (!tokenResponse.IsSuccessStatusCode)
        {
            throw new HttpRequestException($"Token request failed with status {(int)tokenResponse.StatusCode}: {tokenString}");
        }
        var accessTokens = JsonConvert.DeserializeObject<EntraTokenResponse>(tokenString);

        var timeNow = _clock.GetCurrentInstant();

        // The token's issue time is the same instant captured just above, and the user name comes
        // from the OpenId JWT via ReadOAuthUser, which throws if the "name" claim is absent.
        var oAuthUserInfo = new UserAuthorizedTokens(new OAuthTokens(new AccessToken(accessTokens.AccessToken), accessTokens.ExpiresIn, new RefreshToken(accessTokens.RefreshToken), null, timeNow.ToDateTimeUtc()), ReadOAuthUser(accessTokens.OpenId), timeNow, String.Empty, new Version("1.0"), false);

        _oAuthTokensRepository.SetInitialTokens(oAuthUserInfo, "AzureAnalysisServices", dataSourceOAuthRedirectState.OAuthTokenId);

        // Only the third case, the Azure Analysis Services cube, is changed; it gets a reference
        // to the new token id, and every other cube kind is left as is.
        resource.Data.Cube.Switch(
            _ => { },
            _ => { },
            azureAnalysisServices => azureAnalysisServices.ConnectionInfo.AccessTokenReference = dataSourceOAuthRedirectState.OAuthTokenId,
            _ => { });

        // Only the fourth case, Azure SQL, is changed; the `with` expression builds a new
        // ConnectionInfo carrying the token id and assigns it back rather than editing the
        // existing value.
        resource.Data.Warehouse.Switch(
            _ => { },
            _ => { },
            _ => { },
            azureSql => azureSql.ConnectionInfo = azureSql.ConnectionInfo with { AccessTokenId = dataSourceOAuthRedirectState.OAuthTokenId });

        var interactiveAuthUserViewModel = new InteractiveAuthUserViewModel
        {
            AuthorizedTime = oAuthUserInfo.AuthorizedTime.ToDateTimeUtc(),
            DisplayName = oAuthUserInfo.User.OrNull()?.DisplayName
        };

        _viewStateMessageSender.SendEvent(new ModelServerOAuthTokensGrantedEvent(resource.Id, interactiveAuthUserViewModel, dataSourceOAuthRedirectState.EnableEntraIdDirectoryAccess));

        return View("CloseWindow");
    }

    /// <summary>
    /// ReadJwtToken only parses the token; the payload is cast to a dictionary to read the "name"
    /// claim, and a missing claim raises KeyNotFoundException.
    /// </summary>
    private static OAuthUser ReadOAuthUser(string jwtToken)
    {
        var handler = new JwtSecurityTokenHandler();
        var token = handler.ReadJwtToken(jwtToken);
        var payload = token.Payload as Dictionary<string, object>;
        return new OAuthUser((string)payload["name"]);
    }

    /// <summary>
    /// Builds the form-encoded POST that trades the code for tokens. The scopes are space-joined as
    /// OAuth expects, and redirect_uri is the same value LoginUrl put in the authorize URL, which
    /// the token endpoint requires to match.
    /// </summary>
    private HttpRequestMessage TokenRequest(string code, TabularService service)
    {
        var (clientID, clientSecret) = _modelServerAppRegistration.AppRegistration(service);

        // Unlike GetConsentScopes, an unrecognised service falls back to the Analysis Services
        // scopes instead of throwing.
        var scopes = service switch
        {
            TabularService.PowerBi => ModelServerScopes.PowerBiScopes,
            TabularService.AAS => ModelServerScopes.AzureAnalysisServicesScopes,
            TabularService.AzureSql => ModelServerScopes.AzureSqlScopes,
            _ => ModelServerScopes.AzureAnalysisServicesScopes
        };

        var request = new HttpRequestMessage
        {
            Method = HttpMethod.Post,
            RequestUri = new Uri($"https://login.microsoftonline.com/common/oauth2/v2.0/token"),
            Content = new FormUrlEncodedContent(new[]
            {
                ("scope", scopes.Join(" ")),
                ("client_id", clientID),
                ("client_secret", clientSecret),
                ("code", code),
                ("redirect_uri", _apiServiceEndPoints.OAuthLoginRedirectUrl()),
                ("grant_type", "authorization_code")
            }.Select(kvp => new KeyValuePair<string, string>(kvp.Item1, kvp.Item2)))
        };

        return request;
    }
}

/// <summary>
/// Thrown by ModelServer when the view state named in the OAuth state cannot be loaded as a model
/// server resource.
/// </summary>
public class ModelServerResourceNotFoundException : Exception
{
    public ModelServerResourceNotFoundException()
    {
    }
}
