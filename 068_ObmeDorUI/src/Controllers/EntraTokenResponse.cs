using Newtonsoft.Json;

namespace ObmeDor.UI.Controllers;

/// <summary>
/// Contains details from an Entra code exchange or token refresh response containing tokens.
/// </summary>
/// <remarks>
/// https://learn.microsoft.com/en-us/entra/identity-platform/v2-oauth2-auth-code-flow#successful-response-3
/// </remarks>
internal class EntraTokenResponse
{
    /// <summary>
    /// Token issued for the target API .
    /// </summary>
    [JsonProperty(PropertyName = "access_token")]
    public required string AccessToken { get; set; }

    /// <summary>
    /// Token used to obtain new access tokens.
    /// </summary>
    [JsonProperty(PropertyName = "refresh_token")]
    public required string RefreshToken { get; set; }

    /// <summary>
    /// Amount of time in seconds until the token expires.
    /// </summary>
    [JsonProperty(PropertyName = "expires_in")]
    public uint? ExpiresIn { get; set; }

    /// <summary>
    /// Token containing information about the end user for the target API.
    /// </summary>
    [JsonProperty(PropertyName = "id_token")]
    public string? OpenId { get; set; }
}
