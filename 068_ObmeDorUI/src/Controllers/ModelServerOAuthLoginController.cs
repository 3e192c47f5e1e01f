/*
 * Builds the Microsoft identity platform authorize URL that starts a model server sign-in. The
 * server string is classified into a TabularService, which picks the app registration's client id
 * and the consent scopes. A fresh token id is reserved by creating pending tokens for the current
 * user with a generated code verifier. The view state key, token id, service and directory access
 * flag are packed into the state parameter, which ModelServerOAuthController.ModelServer parses
 * when the provider redirects back.
 */
using ObmeDor.UI.Helper;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using Pelvazo.Attributes;
using GarmeFen.Core.OAuthTokens;
using GarmeFen.Core.Security;
using Pelvazo.Collections;
using ObmeDor.UI.Controllers.Helper;
using Pelvazo.Text;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Controllers;
using Pelvazo.Web.Core.Resources;

namespace ObmeDor.UI.Controllers;

[TypeScriptService]
[ResourceController]
[Lock(LockType.Read)]
public class ModelServerOAuthLoginController : Controller
{
    private readonly ICachingOAuthTokensRepository _cachingOAuthTokensRepository;
    private readonly NodaTime.IClock _clock;
    private readonly IUserProvider _userProvider;
    private readonly CodeVerifierGenerator _codeVerifierGenerator;
    private readonly IOAuthLoginStateProvider _oAuthLoginStateProvider;
    private readonly IViewState _viewState;
    private readonly IOAuthRedirectUrlResolver _oAuthRedirectUrlResolver;
    private readonly ApiServiceEndPoints _apiServiceEndPoints;
    private readonly IModelServerAppRegistration _modelServerAppRegistration;

    public ModelServerOAuthLoginController(
        ICachingOAuthTokensRepository cachingOAuthTokensRepository,
        NodaTime.IClock clock,
        IUserProvider userProvider,
        CodeVerifierGenerator codeVerifierGenerator,
        IOAuthLoginStateProvider oAuthLoginStateProvider,
        IViewState viewState,
        IOAuthRedirectUrlResolver oAuthRedirectUrlResolver,
        ApiServiceEndPoints apiServiceEndPoints,
        IModelServerAppRegistration modelServerAppRegistration)
    {
        this._cachingOAuthTokensRepository = cachingOAuthTokensRepository;
        this._clock = clock;
        this._userProvider = userProvider;
        _codeVerifierGenerator = codeVerifierGenerator;
        _oAuthLoginStateProvider = oAuthLoginStateProvider;
        _viewState = viewState;
        _oAuthRedirectUrlResolver = oAuthRedirectUrlResolver;
        _apiServiceEndPoints = apiServiceEndPoints;
        _modelServerAppRegistration = modelServerAppRegistration;
    }

    public string LoginUrl(string server, bool enableEntraIdDirectoryAccess)
    {
        var service = ClassifyServer(server);

        var (clientId, _) = _modelServerAppRegistration.AppRegistration(service);

        var scopes = GetConsentScopes(service, enableEntraIdDirectoryAccess);

        // A new Guid on each call gives every login attempt its own token slot, so concurrent
        // attempts do not overwrite each other.
        var tokenId = new OAuthTokenId(Guid.NewGuid());

        var codeVerifier = _codeVerifierGenerator.GenerateCodeVerifier();
        _cachingOAuthTokensRepository.CreatePendingTokens(_clock.GetCurrentInstant(), _userProvider.User.UserId, service.ToString(), tokenId, codeVerifier);

        var state = _oAuthLoginStateProvider.BuildState(new ModelServerOAuthRedirectState
        {
            RedirectUrl = _oAuthRedirectUrlResolver.ModelServerRedirectUrl,
            ResourceId = Guid.Empty,
            ViewStateKey = _viewState.ViewStateKey,
            OAuthTokenId = tokenId,
            Service = service,
            EnableEntraIdDirectoryAccess = enableEntraIdDirectoryAccess
        });

        // Values are escaped with EscapeDataString when joined below, so the state string and
        // redirect URL survive in the query. prompt=select_account makes the provider show its
        // account picker instead of reusing a signed-in account silently.
        var queryStringParameters = new[]
        {
            ("client_id", clientId),
            ("redirect_uri", _apiServiceEndPoints.OAuthLoginRedirectUrl()),
            ("scope", scopes.Join(" ")),
            ("response_type", "code"),
            ("state", state),
            ("prompt", "select_account")
        };

        return new UriBuilder
        {
            Scheme = "https",
            Host = "login.microsoftonline.com",
            Path = $"/common/oauth2/v2.0/authorize",
            Query = queryStringParameters.Join("&", qp => $"{qp.Item1}={Uri.EscapeDataString(qp.Item2)}")
        }.ToString();
    }

    /// <summary>
    /// The service's scopes come first, then the Graph scopes when directory access is enabled; for
    /// example, AzureSql with access on gives AzureSqlScopes followed by GraphScopes.
    /// </summary>
    private static IEnumerable<string> GetConsentScopes(TabularService service, bool enableEntraIdDirectoryAccess)
    {
        return ScopeSets().Flatten();

        // ScopeSets is an iterator, so its throw for an unsupported service happens when the
        // sequence is enumerated, not when it is called.
        IEnumerable<string[]> ScopeSets()
        {
            yield return service switch
            {
                TabularService.PowerBi => ModelServerScopes.PowerBiScopes,
                TabularService.AAS => ModelServerScopes.AzureAnalysisServicesScopes,
                TabularService.AzureSql => ModelServerScopes.AzureSqlScopes,
                _ => throw new UnsupportedInteractiveAuthServerException(service.ToString())
            };

            if (enableEntraIdDirectoryAccess)
            {
                yield return ModelServerScopes.GraphScopes;
            }
        }
    }

    /// <summary>
    /// The SQL checks run first, so a recognised Azure SQL or Fabric server is classified before
    /// any URI parsing.
    /// </summary>
    private static TabularService ClassifyServer(string server)
    {
        if (Warehouse.SqlServerClassification.IsAzureSqlServer(server) || Warehouse.SqlServerClassification.IsFabricServer(server))
        {
            return TabularService.AzureSql;
        }

        // Only absolute URIs reach the scheme check; a bare host name that the SQL checks do not
        // match falls through to the final throw.
        if (Uri.TryCreate(server, UriKind.Absolute, out var serverUri))
        {
            return serverUri.Scheme switch
            {
                "powerbi" => TabularService.PowerBi,
                "asazure" => TabularService.AAS,
                _ => throw new UnsupportedInteractiveAuthServerException(server)
            };
        }

        throw new UnsupportedInteractiveAuthServerException(server);
    }
}
