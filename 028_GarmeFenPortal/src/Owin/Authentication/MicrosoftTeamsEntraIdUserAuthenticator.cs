/*
 * Validates a Microsoft Teams single sign-on token and turns it into an OWIN authentication
 * ticket: ValidateToken runs first, and its result is passed to
 * AuthenticationTicketFromTokenValidationResult. Validation requires Entra ID to be the configured
 * protocol and matches the token's unread audience claim against the Teams app id forms. It then
 * checks signature and lifetime against Microsoft's published signing keys, which are fetched once
 * and kept in the shared cache until a validation fails. The resulting ticket holds the token's
 * claims, a name claim copied from unique_name and the matched user's identifier, and expires
 * after two minutes.
 */
using System;
using System.IdentityModel.Tokens.Jwt;
using System.Linq;
using System.Net.Http;
using System.Security.Claims;
using System.Security.Principal;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.IdentityModel.JsonWebTokens;
using Microsoft.IdentityModel.Tokens;
using Microsoft.Owin.Security;
using Newtonsoft.Json.Linq;
using Serilog;
using SerilogTracing;
using GarmeFen.Core.Security;
using GarmeFen.Core.Settings.New;
using Pelvazo.Caching;
using static Serilog.Events.LogEventLevel;

namespace GarmeFen.Portal.Owin.Authentication;

public class MicrosoftTeamsEntraIdUserAuthenticator : IMicrosoftTeamsEntraIdUserAuthenticator
{
    private readonly ISecurityConfiguration _securityConfiguration;
    private readonly IDirectoryAccess _directoryAccess;
    private readonly JsonWebTokenHandler _jwtHandler;
    private readonly TeamsAppId _teamsAppId;
    private readonly ApiServiceBaseUrl _apiServiceBaseUrl;
    private readonly IHttpClientFactory _httpClientFactory;
    private readonly ILogger _logger;
    private readonly ICacheProvider _cacheProvider;

    public MicrosoftTeamsEntraIdUserAuthenticator(ISecurityConfiguration securityConfiguration, IDirectoryAccess directoryAccess,
        JsonWebTokenHandler jwtHandler, TeamsAppId teamsAppId, ApiServiceBaseUrl apiServiceBaseUrl, IHttpClientFactory httpClientFactory,
        ILogger logger, ICacheProvider cacheProvider)
    {
        _securityConfiguration = securityConfiguration;
        _directoryAccess = directoryAccess;
        _jwtHandler = jwtHandler;
        _teamsAppId = teamsAppId;
        _apiServiceBaseUrl = apiServiceBaseUrl;
        _httpClientFactory = httpClientFactory;
        _logger = logger;
        _cacheProvider = cacheProvider;
    }

    public async Task<TokenValidationResult> ValidateToken(string token)
    {
        // The protocol is checked before any token parsing or network call.
        if (_securityConfiguration.AuthenticationProtocol != AuthenticationProtocol.EntraId)
        {
            throw new TeamsSSOIncorrectAuthenticationProtocolException(_securityConfiguration.AuthenticationProtocol);
        }

        // The token is read without validation only to obtain its audience; the JwtSecurityToken
        // constructor throws if the string is not a well-formed JWT.
        Claim audienceClaim = new JwtSecurityToken(token).Claims.FirstOrDefault(claim => claim.Type == "aud");
        if (!AudienceIsPelvazoTeamsApp(audienceClaim))
        {
            throw new SecurityTokenInvalidAudienceException(audienceClaim?.Value + " is an invalid audience for teams SSO token authentication");
        }

        var jwks = await GetMicrosoftOpenIdConfigJWKS().ConfigureAwait(false);

        // The issuer is not checked. The valid audience is the claim already matched above, so
        // either accepted form passes.
        var validationParameters = new TokenValidationParameters
        {
            ValidateIssuerSigningKey = true,
            ValidateLifetime = true,
            ValidateIssuer = false,
            ValidateAudience = true,
            ValidAudience = audienceClaim.Value,
            IssuerSigningKeys = jwks.Keys
        };
        // ValidateTokenAsync reports failure through IsValid and Exception on the result rather
        // than by throwing.
        var tokenValidationResult = await   _jwtHandler.ValidateTokenAsync(token, validationParameters).ConfigureAwait(false);
        if (tokenValidationResult.IsValid == false)
        {
            // The cached keys are dropped on any failure, so the next call fetches them again;
            // this call still throws the validation exception.
            _cacheProvider.Shared.Remove("MicrosoftOpenIdConfigJwks");
            throw tokenValidationResult.Exception;
        }

        return tokenValidationResult;

    }

    private bool AudienceIsPelvazoTeamsApp(Claim audienceClaim)
    {
        var apiHost = new Uri(_apiServiceBaseUrl).Host;
        return audienceClaim != null && (audienceClaim.Value == _teamsAppId || audienceClaim.Value == $"api://{apiHost}/{ _teamsAppId}");
    }

    private async Task<JsonWebKeySet> GetMicrosoftOpenIdConfigJWKS()
    {
        // On a cache hit, neither HTTP request is made.
        if (_cacheProvider.Shared["MicrosoftOpenIdConfigJwks"] is JsonWebKeySet jsonWebKeySet)
        {
            return jsonWebKeySet;
        }

        using var getConfigActivity = _logger.StartActivity(Debug, "Getting Microsoft OpenId configuration JWKS");

        using HttpClient httpClient = _httpClientFactory.CreateClient();
        // Two requests are made: first the common OpenID discovery document, then the key set at
        // the address given by its jwks_uri field.
        var openIdConfigUrlPayloadString = await httpClient
            .GetStringAsync("https://login.microsoftonline.com/common/v2.0/.well-known/openid-configuration").ConfigureAwait(false);
        var openIdConfigurationAsJObject = JObject.Parse(openIdConfigUrlPayloadString);

        var openIdConfigJwksPayload = await httpClient.GetStringAsync(openIdConfigurationAsJObject.Value<string>("jwks_uri"))
            .ConfigureAwait(false);
        var jwksJsonWebKeySet = new JsonWebKeySet(JObject.Parse(openIdConfigJwksPayload).ToString());
        // Stored under CacheDependencies.Security until it is removed after a failed validation or
        // through that dependency.
        _cacheProvider.Shared.Insert("MicrosoftOpenIdConfigJwks", jwksJsonWebKeySet, CacheDependencies.Security);
        return jwksJsonWebKeySet;
    }

    public async Task<AuthenticationTicket> AuthenticationTicketFromTokenValidationResult(TokenValidationResult tokenValidationResult,
        string authenticationType)
    {
        // Copies the validated claims into a new identity that carries the caller's authentication
        // type.
        var claimsIdentity = new ClaimsIdentity(tokenValidationResult.ClaimsIdentity.Claims, authenticationType);

        // Throws before any directory lookup when unique_name is missing or empty.
        var userPrincipalName = GetEntraIdUserPrincipalName(claimsIdentity);
        SetIdentityNameFromUserPrincipalName(claimsIdentity, userPrincipalName);

        User signingInUser = await GetMatchingPelvazoUser(claimsIdentity).ConfigureAwait(false);

        // Added only after a user is found; a failed lookup throws, and no ticket is built.
        claimsIdentity.AddClaim(new Claim("http://schemas.garmefen.com/2018/6/security/UniqueIdentifier", signingInUser.Id.ToString()));

        // The ticket is issued now and expires two minutes later, for example issued at 10:00 and
        // expiring at 10:02.
        var now = DateTimeOffset.Now;
        var properties = new AuthenticationProperties()
        {
            IssuedUtc = now,
            ExpiresUtc = now.Add(TimeSpan.FromMinutes(2)),
            IsPersistent = true
        };

        var ticket = new AuthenticationTicket(claimsIdentity, properties);

        return ticket;
    }

    private static Claim GetEntraIdUserPrincipalName(ClaimsIdentity claimsIdentity)
    {
        var userPrincipalName = claimsIdentity.GetUserClaim("unique_name");
        if (string.IsNullOrEmpty(userPrincipalName?.Value))
            throw new ClaimsIdentityMissingUniqueNameException();
        return userPrincipalName;
    }

    private static void SetIdentityNameFromUserPrincipalName(ClaimsIdentity claimsIdentity, Claim userPrincipalName)
    {
        // The name claim takes the user principal name's value and original issuer.
        claimsIdentity.AddClaim(new Claim("http://schemas.xmlsoap.org/ws/2005/05/identity/claims/name", userPrincipalName.Value, userPrincipalName.Type, userPrincipalName.OriginalIssuer));
    }

    private async Task<User> GetMatchingPelvazoUser(ClaimsIdentity claimsIdentity)
    {
        // The activity is started without using so that the catch block can mark it with a warning
        // before it is disposed.
        var activity = _logger.ForContext("Oid", claimsIdentity.GetUserClaim("oid").Value)
            .StartActivity(Debug, "Getting Pelvazo user from Teams sso token for User principal name: {UserPrincipalName}", claimsIdentity.GetUserClaim("unique_name").Value);

        try
        {
            var user = await _directoryAccess.GetPelvazoUser((IIdentity)claimsIdentity, CancellationToken.None).ConfigureAwait(false);

            // A null result becomes a not-found exception, which the catch below logs at Warning
            // level and rethrows.
            return user ?? throw new PelvazoUserNotFoundException();
        }
        catch (Exception e)
        {
            activity.Complete(Warning, e);
            throw;
        }
        finally
        {
            // Disposal in finally ends the activity on success as well as on failure.
            activity.Dispose();
        }
    }
}

/// <summary>
/// Thrown by ValidateToken when the configured protocol is not Entra ID; the message names the
/// protocol that was configured.
/// </summary>
internal class TeamsSSOIncorrectAuthenticationProtocolException : Exception
{
    public TeamsSSOIncorrectAuthenticationProtocolException(AuthenticationProtocol authenticationProtocol) : base(
        $"Teams SSO token requires Entra ID, authentication configuration was {authenticationProtocol}")
    {
    }
}
