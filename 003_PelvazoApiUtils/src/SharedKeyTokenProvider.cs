using System;
using System.IdentityModel.Tokens.Jwt;
using System.Linq;
using System.Net.Http.Headers;
using System.Security.Claims;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.IdentityModel.Tokens;
using Microsoft.Rest;
using Newtonsoft.Json;

namespace Pelvazo.ApiUtils;

/// <summary>
/// Generates an auth token to communicate with API Management using a shared-key. 
/// </summary>
public class SharedKeyTokenProvider: ITokenProvider
{
    private const string BearerTokenType = "Bearer";
    private readonly string _audience;
    private readonly string _sharedKeyBase64;
    private readonly TimeSpan? _expiry;
    private readonly Claim[] _claims;

    /// <summary>
    /// Initializes a new instance of the <see cref="SharedKeyTokenProvider"/> class.
    /// </summary>
    /// <param name="audience">The base URL for the API.</param>
    /// <param name="sharedKeyBase64">The Azure API Managment shared key, as a base64 encoded string.</param>
    /// <param name="expiry">The duration of the JWT before it expires; defaults to one minute.</param>
    /// <param name="claims">The JWT claims for authorisation.</param>
    public SharedKeyTokenProvider(string audience, string sharedKeyBase64, TimeSpan? expiry = null, params Claim[] claims)
    {
        _audience = audience;
        _sharedKeyBase64 = sharedKeyBase64;
        _expiry = expiry;
        _claims = claims;
    }

    /// <inheritdoc />
    public Task<AuthenticationHeaderValue> GetAuthenticationHeaderAsync(CancellationToken cancellationToken)
    {
        // Completes synchronously; the cancellation token is not observed.
        return Task.FromResult(new AuthenticationHeaderValue(BearerTokenType, GenerateToken()));
    }

    /// <summary>
    /// Create a signed JWT token for authenticating with API Management.
    /// </summary>
    /// <returns>The new token.</returns>
    private string GenerateToken()
    {
        var handler = new JwtSecurityTokenHandler();
        var tokenDescriptor = new SecurityTokenDescriptor()
        {
            Audience = _audience,
            Subject = _claims.Any() ? new ClaimsIdentity(_claims) : null,
            Expires = DateTime.UtcNow.Add(_expiry ?? TimeSpan.FromMinutes(1)),
            SigningCredentials = new SigningCredentials(new SymmetricSecurityKey(System.Convert.FromBase64String(_sharedKeyBase64)), SecurityAlgorithms.HmacSha256)
        };

        var token = handler.CreateToken(tokenDescriptor);
        return handler.WriteToken(token);
    }
}
