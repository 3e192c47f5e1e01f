/*
 * Validates several kinds of tokens from Microsoft app clients and turns them into application
 * cookie tickets. SSO tokens must first name an accepted audience: the app id, a URI built from
 * the API host and that id, or one of the audiences allowed for the current request. They are then
 * checked against a signing key set that is fetched once and kept in the shared cache. Popup and
 * demo tokens are HMAC-checked with the shared secure key, and support tokens go to a separate
 * validator. AuthenticationTicketFromTokenValidationResult then maps a validated identity to a
 * stored user and issues a short-lived persistent ticket.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Security.Claims;
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using Microsoft.AspNet.Identity;
using Microsoft.Extensions.Http;
using Microsoft.IdentityModel.JsonWebTokens;
using Microsoft.IdentityModel.Protocols;
using Microsoft.IdentityModel.Protocols.OpenIdConnect;
using Microsoft.IdentityModel.Tokens;
using Microsoft.Owin.Security;
using Newtonsoft.Json.Linq;
using Serilog.Events;
using SerilogTracing;
using GarmeFen.Core;
using GarmeFen.Core.Security;
using GarmeFen.Core.Settings.New;
using GarmeFen.Portal.Helpers;
using GarmeFen.Portal.Helpers.Authentication;
using Pelvazo.Caching;
using Pelvazo.Cryptography;
using Pelvazo.Web.Core;
using static Pelvazo.Collections.MaybeEx;
using ILogger = Serilog.ILogger;

namespace GarmeFen.Portal.Owin.Authentication;

/// <summary>
/// Registered as a single instance, so every request shares this object; per-request data reaches
/// it only through requestContext.
/// </summary>
[SingleInstance(As = new[] { typeof(IMicrosoftAppUserAuthenticator) })]
public class MicrosoftAppUserAuthenticator : IMicrosoftAppUserAuthenticator
{
    private readonly ISecurityConfiguration securityConfiguration;
    private readonly IDirectoryAccess directoryAccess;
    private readonly TeamsAppId teamsAppId;
    private readonly ISharedSecureKey sharedSecureKey;
    private readonly ApiServiceBaseUrl apiServiceBaseUrl;
    private readonly ExternalUrl externalUrl;
    private readonly IHttpClientFactory httpClientFactory;
    private readonly ISupportTokenValidator supportTokenValidator;
    private readonly ILogger logger;
    private readonly ICacheProvider cacheProvider;
    private readonly IExcelClientValidation excelClientValidation;
    private readonly IRequestContext requestContext;
    // Created once and reused for every SSO token validation.
    private readonly JsonWebTokenHandler _jwtHandler;

    public MicrosoftAppUserAuthenticator(ISecurityConfiguration securityConfiguration, IDirectoryAccess directoryAccess,
        TeamsAppId teamsAppId, ISharedSecureKey sharedSecureKey, ApiServiceBaseUrl apiServiceBaseUrl,
        ExternalUrl externalUrl, IHttpClientFactory httpClientFactory, ISupportTokenValidator supportTokenValidator,
        ILogger logger, ICacheProvider cacheProvider, IExcelClientValidation excelClientValidation,
        IRequestContext requestContext)
    {
        this.securityConfiguration = securityConfiguration;
        this.directoryAccess = directoryAccess;
        this.teamsAppId = teamsAppId;
        this.sharedSecureKey = sharedSecureKey;
        this.apiServiceBaseUrl = apiServiceBaseUrl;
        this.externalUrl = externalUrl;
        this.httpClientFactory = httpClientFactory;
        this.supportTokenValidator = supportTokenValidator;
        this.logger = logger;
        this.cacheProvider = cacheProvider;
        this.excelClientValidation = excelClientValidation;
        this.requestContext = requestContext;
        _jwtHandler = new JsonWebTokenHandler();
    }
    // The audience is read from the token before any signature check, only to choose which
    // audience to require; the token is accepted only once ValidateTokenAsync succeeds.
    public async Task<TokenValidationResult> ValidateEntraIdSsoToken(string token)
    {
        var jwt = new System.IdentityModel.Tokens.Jwt.JwtSecurityToken(token);
        var audienceClaim = jwt.Claims.FirstOrDefault(claim => claim.Type == "aud");
        // A missing aud claim fails both checks, and the message then starts with a blank audience
        // followed by " is an invalid audience".
        if (!AudienceIsPelvazoTeamsApp(audienceClaim) && !AudienceIsPelvazoExcelAddIn(audienceClaim))
        {
            throw new SecurityTokenInvalidAudienceException(audienceClaim?.Value + " is an invalid audience for EntraId SSO token authentication");
        }
        var microsoftJwkSet = await GetMicrosoftOpenIdConfigJwks().ConfigureAwait(false);
        // Signature, lifetime and audience are checked, and the audience required is the one just
        // accepted above.
        var validationParameters = new TokenValidationParameters
        {
            ValidateIssuerSigningKey = true,
            ValidateLifetime = true,
            ValidateIssuer = false,
            ValidateAudience = true,
            ValidAudience = audienceClaim.Value,
            IssuerSigningKeys = microsoftJwkSet.Keys
        };
        var validatedToken = await _jwtHandler.ValidateTokenAsync(token, validationParameters).ConfigureAwait(false);
        // On failure the cached key set is dropped so the next call fetches it again, which lets
        // changed signing keys be picked up; the validation exception is then rethrown.
        if (!validatedToken.IsValid)
        {
            cacheProvider.Shared.Remove("MicrosoftOpenIdConfigJwks");
            throw validatedToken.Exception;
        }
        return validatedToken;
    }

    // Accepts only tokens of authentication type IframePopupAuth, signed with the shared secure
    // key, issued by the external URL and addressed to the requesting application.
    public TokenValidationResult ValidateMicrosoftAppPopupToken(string token, string requestingApplication)
    {
        if (!JwtToken.Builder()
                .WithAuthenticationType("IframePopupAuth")
                .WithHmacSecretKey(sharedSecureKey.StringValue)
                .HavingAudience(requestingApplication)
                .HavingIssuer(externalUrl.ToString())
                .Validate(token, out var principal))
            throw new InvalidMicrosoftAppTokenException();

        // The principal must also carry a claims identity that passes IsMinimalIdentity, otherwise
        // the same exception is thrown as for a bad signature.
        if (principal.Identity is not ClaimsIdentity { } identity || !identity.IsMinimalIdentity())
            throw new InvalidMicrosoftAppTokenException();

        // The claims are rewrapped under the application cookie type, giving the same shape of
        // result as an SSO validation.
        return new TokenValidationResult
        {
            ClaimsIdentity = new ClaimsIdentity
                (
                    principal.Claims,
                    DefaultAuthenticationTypes.ApplicationCookie
                )
        };
    }

    // Only the validator's verdict is used: the ticket always carries the fixed support identity
    // claims and never claims from the token.
    public AuthenticationTicket ValidateSupportToken(string token)
    {
        if (supportTokenValidator.ValidSupportPrincipal(token)?.Identity is not ClaimsIdentity)
            throw new InvalidSupportTokenException();
        return new AuthenticationTicket
        (
            new ClaimsIdentity
            (
                InternalUsers.SupportUserIdentityClaims,
                DefaultAuthenticationTypes.ApplicationCookie
            ),
            new AuthenticationProperties()
        );
    }

    // Demo tokens use the external URL as both audience and issuer, and the ticket keeps only
    // selected claims from them.
    public AuthenticationTicket ValidateDemoToken(string token)
    {
        var tokenBuilder = JwtToken.Builder();
        var isValid = tokenBuilder
            .WithHmacSecretKey(sharedSecureKey.StringValue)
            .HavingAudience(externalUrl)
            .HavingIssuer(externalUrl)
            .Validate(token, out var principal);

        if (!isValid)
            throw new InvalidMicrosoftAppTokenException();

        var claims = new List<Claim>();
        // Each optional claim is iterated through Maybe, so a claim the token lacks adds nothing
        // to the list.
        foreach (var nameClaim in principal.FindFirst("name").Maybe())
        {
            claims.Add(nameClaim);
        }
        // The name claim is not copied; it is rebuilt from DemoUserAccess.DisplayId applied to the
        // original value.
        foreach (var nameClaim in principal.FindFirst(ClaimTypes.Name)
                     .Maybe(id => new Claim(ClaimTypes.Name, DemoUserAccess.DisplayId(id.Value))))
        {
            claims.Add(nameClaim);
        }
        foreach (var claim in principal.FindFirst("http://schemas.garmefen.com/2018/6/security/UniqueIdentifier").Maybe())
        {
            claims.Add(claim);
        }
        // Every demo ticket gets the demo user claim, whatever the token held.
        claims
            .Add(DemoUserAccess
                .DemoUserClaim());

        return new AuthenticationTicket
        (
            new ClaimsIdentity
                (claims,
                    DefaultAuthenticationTypes.ApplicationCookie),
            new AuthenticationProperties()
        );
    }

    private bool AudienceIsPelvazoTeamsApp(Claim audienceClaim)
    {
        var apiBaseUrl = new Uri(apiServiceBaseUrl);
        return audienceClaim != null 
               && (audienceClaim.Value == teamsAppId || audienceClaim.Value == $"api://{apiBaseUrl.Host}/{teamsAppId}");
    }

    // The allowed audiences depend on the current request's method and headers, so this check
    // reads the ambient request through requestContext.
    private bool AudienceIsPelvazoExcelAddIn(Claim audienceClaim)
    {
        var requestReadonly = requestContext.Request;
        var headerAccessor = new HeaderAccessor(name => requestReadonly.Headers[name]);
        var aud = excelClientValidation.GetAllowedExcelAudiences(requestReadonly.Method, headerAccessor);
        return audienceClaim != null && aud.Contains(audienceClaim.Value);
    }

    // Returns the cached key set when present; otherwise it reads the discovery document, follows
    // its jwks_uri and parses that response into a JsonWebKeySet.
    private async Task<JsonWebKeySet> GetMicrosoftOpenIdConfigJwks()
    {
        if (cacheProvider.Shared["MicrosoftOpenIdConfigJwks"] is JsonWebKeySet keySet)
            return keySet;
        using var activity = logger.StartActivity(LogEventLevel.Debug, "Getting Microsoft OpenId configuration JWKS");

        var httpClient = httpClientFactory.CreateClient();
        try
        {
            var openIdResult = await httpClient.GetStringAsync(
                "https://login.microsoftonline.com/common/v2.0/.well-known/openid-configuration").ConfigureAwait(false);
            var openIdConfigDocument = JObject.Parse(openIdResult); 
            var jsonWebKeySet = new JsonWebKeySet(JObject.Parse(await httpClient.GetStringAsync(openIdConfigDocument.Value<string>("jwks_uri")).ConfigureAwait(false)).ToString());
            // This is reached only after both downloads and parsing succeed, so a failed fetch
            // leaves the cache empty and its exception propagates.
            cacheProvider.Shared.Insert("MicrosoftOpenIdConfigJwks", jsonWebKeySet, CacheDependencies.Security);

            return jsonWebKeySet;
        }
        finally
        {
            httpClient?.Dispose();
        }
    }

    // Copies the validated claims under the application cookie type, adds name and object
    // identifier claims as the token kind and protocol require, then adds the matching stored
    // user's id, name and user id.
    public async Task<AuthenticationTicket> AuthenticationTicketFromTokenValidationResult
        (TokenValidationResult tokenValidationResult, MicrosoftAppTokenType tokenType, CancellationToken cancellationToken)
    {
        var claimsIdentity = new ClaimsIdentity(tokenValidationResult.ClaimsIdentity.Claims, DefaultAuthenticationTypes.ApplicationCookie);
        if (tokenType == MicrosoftAppTokenType.SSOToken)
        {
            // Only SSO tokens get a Name claim from the principal name; other token kinds keep the
            // claims they arrived with.
            var userPrincipalName = GetEntraIdUserPrincipalName(claimsIdentity);
            SetIdentityNameFromUserPrincipalName(claimsIdentity, userPrincipalName);
        }
        // Under EntraId, whatever Name the identity reports at this point is also recorded as the
        // object identifier claim.
        if (securityConfiguration.AuthenticationProtocol == AuthenticationProtocol.EntraId)
        {
            claimsIdentity.AddClaim(new Claim("http://schemas.microsoft.com/identity/claims/objectidentifier",
                claimsIdentity.Name));
        }
        // Throws PelvazoUserNotFoundException when no stored user matches, so no ticket is issued
        // for unknown users.
        var pelvazoUser = await GetMatchingPelvazoUser(claimsIdentity, cancellationToken).ConfigureAwait(false);
        claimsIdentity.AddClaim(new Claim("http://schemas.garmefen.com/2018/6/security/UniqueIdentifier", pelvazoUser.Id.ToString()));
        claimsIdentity.AddClaim(new Claim(ClaimTypes.Name, pelvazoUser.Name));
        claimsIdentity.AddClaim(new Claim(ClaimTypes.NameIdentifier, pelvazoUser.UserId));
        
        // The ticket expires two minutes after it is issued; for example, one issued at 10:00
        // expires at 10:02.
        return new AuthenticationTicket(claimsIdentity,
            new AuthenticationProperties
            {
                IsPersistent = true,
                IssuedUtc = new DateTimeOffset(DateTime.Now),
                ExpiresUtc = new DateTimeOffset(DateTime.Now).Add(TimeSpan.FromMinutes(2))
            });
    }
    // Prefers unique_name and falls back to preferred_username. A claim with an empty value counts
    // as missing, and if neither is present the token is rejected.
    private static Claim GetEntraIdUserPrincipalName(ClaimsIdentity claimsIdentity)
    {
        var principalNameClaim = claimsIdentity.GetUserClaim("unique_name");
        if (!string.IsNullOrEmpty(principalNameClaim?.Value))
        {
            return principalNameClaim;
        }
        var preferredUsernameClaim = claimsIdentity.GetUserClaim("preferred_username");
        if (!string.IsNullOrEmpty(preferredUsernameClaim?.Value))
        {
            return preferredUsernameClaim;
        }
        throw new ClaimsIdentityMissingUniqueNameException();
    }

    // Adds another Name claim carrying the principal name's value; any Name claims already on the
    // identity stay in place.
    private static void SetIdentityNameFromUserPrincipalName(ClaimsIdentity claimsIdentity, Claim userPrincipalName) => claimsIdentity.AddClaim
    (
        new Claim
            (
                ClaimTypes.Name,
                userPrincipalName.Value,
                userPrincipalName.Type,
                userPrincipalName.OriginalIssuer
            )
    );

    // Logs the lookup as a debug activity tagged with oid and unique_name. On any failure,
    // including no match, the activity is completed as a warning and the exception is rethrown
    // unchanged.
    private async Task<User> GetMatchingPelvazoUser(ClaimsIdentity claimsIdentity, CancellationToken cancellationToken)
    {
        using var activity = logger
            .ForContext("Oid", claimsIdentity.GetUserClaim("oid")?.Value)
            .StartActivity(LogEventLevel.Debug, "Getting Pelvazo user from Microsoft app token for User principal name: {UserPrincipalName}", claimsIdentity.GetUserClaim("unique_name")?.Value);

        try
        {
            return await directoryAccess.GetPelvazoUser(claimsIdentity, cancellationToken).ConfigureAwait(false) ?? throw new PelvazoUserNotFoundException();
        }
        catch (Exception exception)
        {
            activity.Complete(LogEventLevel.Warning, exception);
            throw;
        }
    }

}

internal class PelvazoUserNotFoundException() : Exception($"Unable to find matching Pelvazo user for the given token");

internal class ClaimsIdentityMissingUniqueNameException() : Exception($"Missing \"unique_name\" claim in token");

internal class InvalidMicrosoftAppTokenException() : Exception("Microsoft app popup token was invalid");

internal class InvalidSupportTokenException() : Exception("Support token was invalid");
