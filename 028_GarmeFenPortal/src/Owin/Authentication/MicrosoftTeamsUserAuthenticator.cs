/*
 * Validates two kinds of bearer token and turns a validated token into an OWIN authentication
 * ticket. Entra ID SSO tokens must carry a Teams app or Excel add-in audience. They are then
 * verified against Microsoft's published signing keys, which stay in the shared cache until a
 * validation fails. Popup tokens are verified with an HMAC shared key instead. Either result then
 * passes through AuthenticationTicketFromTokenValidationResult, which fills in claims for the
 * configured protocol, looks up the matching directory user and adds that user's id.
 */
using System;
using System.Linq;
using System.IdentityModel.Tokens.Jwt;
using System.Security.Claims;
using System.Threading.Tasks;
using Microsoft.IdentityModel.JsonWebTokens;
using Microsoft.IdentityModel.Tokens;
using Microsoft.Owin.Security;
using Newtonsoft.Json.Linq;
using Serilog;
using SerilogTracing;
using GarmeFen.Core;
using GarmeFen.Core.Security;
using GarmeFen.Core.Settings.New;
using System.Net.Http;
using Pelvazo.Caching;
using Pelvazo.Cryptography;

namespace GarmeFen.Portal.Owin.Authentication;

public class MicrosoftTeamsUserAuthenticator : IMicrosoftTeamsUserAuthenticator
{
	private readonly ISecurityConfiguration _securityConfiguration;
	private readonly IDirectoryAccess _directoryAccess;
	private readonly JsonWebTokenHandler _jwtHandler;
	private readonly TeamsAppId _teamsAppId;
	private readonly ISharedSecureKey _sharedSecureKey;
	private readonly ApiServiceBaseUrl _apiServiceBaseUrl;
	private readonly ExcelAddInBaseUrl _excelAddInBaseUrl;
	private readonly ExcelAddInClientId _excelAddInClientId;
	private readonly ExternalUrl _externalUrl;
	private readonly IHttpClientFactory _httpClientFactory;
	private readonly ILogger _logger;
	/// <summary>
	/// Holds the MicrosoftOpenIdConfigJwks entry, which GetMicrosoftOpenIdConfigJWKS fills and
	/// ValidateEntraIdSsoToken clears after a failed validation.
	/// </summary>
	private readonly ICacheProvider _cacheProvider;


	public MicrosoftTeamsUserAuthenticator(
		ISecurityConfiguration securityConfiguration,
		IDirectoryAccess directoryAccess,
		JsonWebTokenHandler jwtHandler,
		TeamsAppId teamsAppId,
		ISharedSecureKey sharedSecureKey,
		ApiServiceBaseUrl apiServiceBaseUrl,
		ExcelAddInBaseUrl excelAddInBaseUrl,
		ExcelAddInClientId excelAddInClientId,
		ExternalUrl externalUrl,
		IHttpClientFactory httpClientFactory,
		ILogger logger,
		ICacheProvider cacheProvider)
	{
		_securityConfiguration = securityConfiguration;
		_directoryAccess = directoryAccess;
		_jwtHandler = jwtHandler;
		_teamsAppId = teamsAppId;
		_sharedSecureKey = sharedSecureKey;
		_apiServiceBaseUrl = apiServiceBaseUrl;
		_excelAddInBaseUrl = excelAddInBaseUrl;
		_excelAddInClientId = excelAddInClientId;
		_externalUrl = externalUrl;
		_httpClientFactory = httpClientFactory;
		_logger = logger;
		_cacheProvider = cacheProvider;
	}


	//Documentation https://learn.microsoft.com/en-us/microsoftteams/platform/tabs/how-to/authentication/auth-aad-sso
	/// <summary>
	/// Validates MS Teams Sso tokens to their respective clients
	/// </summary>
	/// <param name="token">The Entra ID token</param>
	/// <returns>A token validation result that contains valid claims to be returned in an authentication ticket</returns>
	/// <exception cref="SecurityTokenInvalidAudienceException">is thrown if the audience does not match to Zaps Teams app id or Zaps Excel Add-In client id</exception>
	/// <exception cref="SecurityTokenValidationException">error if the token is not valid</exception>
	public async Task<TokenValidationResult> ValidateEntraIdSsoToken(string token)
	{
		// The token is only decoded here, with no signature check, to read its aud claim; the real
		// verification happens later in ValidateTokenAsync.
		var jwt = new JwtSecurityToken(token);
		var audienceClaim = jwt.Claims.FirstOrDefault(claim => claim.Type == "aud");

		// A missing aud claim fails both checks, so audienceClaim is never null past this point.
		if (!AudienceIsPelvazoTeamsApp(audienceClaim) && !AudienceIsPelvazoExcelAddIn(audienceClaim))
			throw new SecurityTokenInvalidAudienceException($"{audienceClaim?.Value} is an invalid audience for teams SSO token authentication");

		var jwks = await GetMicrosoftOpenIdConfigJWKS().ConfigureAwait(false);
		// ValidAudience is the token's own aud, which has just been checked against the allowed
		// values; signature and lifetime are verified, issuer is not.
		var validationParameters = new TokenValidationParameters
		{
			ValidateIssuerSigningKey = true,
			ValidateLifetime = true,
			ValidateIssuer = false,
			ValidateAudience = true,
			ValidAudience = audienceClaim!.Value,
			IssuerSigningKeys = jwks!.Keys,
		};

		//This token validation does NOT validate the 'tid' claim because we want to allow non-pelvazo tenants
		//to be able to connect. Pelvazo does not validate the tid claim
		var tokenValidationResult = await _jwtHandler.ValidateTokenAsync(token, validationParameters).ConfigureAwait(false);
		if (!tokenValidationResult.IsValid)
		{
			// Dropping the cached key set makes the next call download it again instead of reusing
			// the cached keys.
			_cacheProvider.Shared.Remove("MicrosoftOpenIdConfigJwks");
			throw tokenValidationResult.Exception;
		}

		return tokenValidationResult;
	}


	/// <summary>
	/// Verifies an HMAC-signed token with the shared secure key, requiring the IframePopupAuth
	/// type, the API service base URL as audience and the external URL as issuer. The claims go
	/// into a new identity with no authentication type, which the ticket step sets later.
	/// </summary>
	public async Task<TokenValidationResult> ValidateTeamsPopupToken(string token)
	{
		if (!JwtToken.Builder()
							.WithAuthenticationType("IframePopupAuth")
							.WithHmacSecretKey(_sharedSecureKey.StringValue)
							.HavingAudience(_apiServiceBaseUrl)
							.HavingIssuer(_externalUrl.ToString()!)
							.Validate(token, out var claimsPrincipal))
			throw new InvalidTeamsAppToken();

		return new TokenValidationResult() { ClaimsIdentity = new ClaimsIdentity(claimsPrincipal!.Claims) };
	}


	private bool AudienceIsPelvazoTeamsApp(Claim? audienceClaim)
	{
		var pelvazoApiServiceAppDomain = new Uri(_apiServiceBaseUrl).Host;
		return audienceClaim != null
			&& (audienceClaim.Value == _teamsAppId! || audienceClaim.Value == $"api://{pelvazoApiServiceAppDomain}/{_teamsAppId}");
	}


	/// <summary>
	/// Accepts client id C alone, or the add-in base URL joined to C by plain concatenation, so any
	/// separator must already end the base URL.
	/// </summary>
	private bool AudienceIsPelvazoExcelAddIn(Claim? audienceClaim) =>
		audienceClaim != null && (audienceClaim.Value == _excelAddInClientId! || audienceClaim.Value == (_excelAddInBaseUrl + _excelAddInClientId));


	/// <summary>
	/// Returns the cached key set when present. Otherwise it reads jwks_uri from the common v2.0
	/// OpenID discovery document, downloads that key set and caches it under the key that
	/// ValidateEntraIdSsoToken removes.
	/// </summary>
	private async Task<JsonWebKeySet?> GetMicrosoftOpenIdConfigJWKS()
	{
		//https://learn.microsoft.com/en-us/entra/identity-platform/access-tokens#validating-tokens

		if (_cacheProvider.Shared["MicrosoftOpenIdConfigJwks"] is JsonWebKeySet jwks)
			return jwks;

		using var activity = _logger.StartActivity(Serilog.Events.LogEventLevel.Information, "Getting Microsoft OpenId configuration JWKS");

		using var client = _httpClientFactory.CreateClient();
		const string openIdConfigUrl = "https://login.microsoftonline.com/common/v2.0/.well-known/openid-configuration";
		var openIdConfigResponse = await client.GetStringAsync(openIdConfigUrl).ConfigureAwait(false);

		var openIdConfig = JObject.Parse(openIdConfigResponse);
		var jwt_uri = openIdConfig.Value<string>("jwks_uri")!;
		var jwksResponse = await client.GetStringAsync(jwt_uri).ConfigureAwait(false);
		var jwks_set = new JsonWebKeySet(JObject.Parse(jwksResponse).ToString());

		_cacheProvider.Shared.Insert("MicrosoftOpenIdConfigJwks", jwks_set, CacheDependencies.Security);
		return jwks_set;
	}


	/// <summary>
	/// Rebuilds the identity under the given authentication type, adds protocol-specific claims,
	/// then requires a matching directory user.
	/// </summary>
	public async Task<AuthenticationTicket?> AuthenticationTicketFromTokenValidationResult(TokenValidationResult tokenValidationResult, string authenticationType)
	{
		var claimsIdentity = new ClaimsIdentity(tokenValidationResult.ClaimsIdentity.Claims, authenticationType);

		var userClaim = claimsIdentity.GetUserClaim("http://schemas.xmlsoap.org/ws/2005/05/identity/claims/name");
		// Under Ldap, a missing name claim is filled from unique_name or preferred_username, and
		// the call throws if neither has a value.
		if (_securityConfiguration.AuthenticationProtocol == AuthenticationProtocol.Ldap
					&& userClaim is null)
		{
			var userPrincipalName = GetEntraIdUserPrincipalName(claimsIdentity);
			SetIdentityNameFromUserPrincipalName(claimsIdentity, userPrincipalName);
		}

		// Under ActiveDirectory, the identity's Name, read from its name claim, is also stored as
		// the objectidentifier claim.
		if (_securityConfiguration.AuthenticationProtocol == AuthenticationProtocol.ActiveDirectory)
			claimsIdentity.AddClaim(new Claim("http://schemas.microsoft.com/identity/claims/objectidentifier", claimsIdentity.Name));

		// Throws when no user matches, so a ticket is returned only for a known user, whose id
		// becomes the UniqueIdentifier claim.
		var pelvazoUser = await GetMatchingPelvazoUser(claimsIdentity).ConfigureAwait(false);
		claimsIdentity.AddClaim(new Claim("http://schemas.garmefen.com/2018/6/security/UniqueIdentifier", pelvazoUser.Id.ToString()));

		// The ticket is persistent but expires two minutes after it is issued.
		return new AuthenticationTicket(claimsIdentity,
			new AuthenticationProperties
			{
				IsPersistent = true,
				IssuedUtc = new DateTimeOffset(DateTime.Now),
				ExpiresUtc = new DateTimeOffset(DateTime.Now).Add(TimeSpan.FromMinutes(2))
			});
	}


	/// <summary>
	/// unique_name wins over preferred_username, and a claim with an empty value counts as missing.
	/// </summary>
	private static Claim GetEntraIdUserPrincipalName(ClaimsIdentity claimsIdentity)
	{
		var userPrincipalName = claimsIdentity.GetUserClaim("unique_name")!;
		if (!string.IsNullOrEmpty(userPrincipalName?.Value))
			return userPrincipalName!;

		var preferredUsername = claimsIdentity.GetUserClaim("preferred_username")!;
		if (!string.IsNullOrEmpty(preferredUsername?.Value))
			return preferredUsername!;

		throw new ClaimsIdentityMissingUniqueNameException();
	}


	/// <summary>
	/// The added claim carries the chosen claim's value, so ClaimsIdentity.Name resolves to it.
	/// </summary>
	private static void SetIdentityNameFromUserPrincipalName(ClaimsIdentity claimsIdentity, Claim? userPrincipalName) =>
		claimsIdentity.AddClaim(new Claim("http://schemas.xmlsoap.org/ws/2005/05/identity/claims/name", userPrincipalName!.Value, userPrincipalName.Type, userPrincipalName.OriginalIssuer));


	/// <summary>
	/// The lookup uses the whole identity; oid and unique_name only feed logging. A null user
	/// becomes PelvazoUserNotFoundException, and every failure is marked on the activity and
	/// rethrown.
	/// </summary>
	private async Task<User> GetMatchingPelvazoUser(ClaimsIdentity claimsIdentity)
	{
		var oid = claimsIdentity.GetUserClaim("oid")!;
		var logger = _logger.ForContext("Oid", oid.Value);
		var userPrincipalName = claimsIdentity.GetUserClaim("unique_name");
		using var activity = logger.StartActivity(Serilog.Events.LogEventLevel.Information, $"Getting Pelvazo user from Teams sso token for User principal name: {{UserPrincipalName}}", userPrincipalName?.Value);
		try
		{
			var user = await _directoryAccess.GetPelvazoUser(claimsIdentity).ConfigureAwait(false);
			return user ?? throw new PelvazoUserNotFoundException();
		}
		catch (Exception exception)
		{
			activity.Complete(Serilog.Events.LogEventLevel.Error, exception);
			throw;
		}
	}
}
