using System.Security.Claims;
using Microsoft.Rest;

namespace Pelvazo.ApiUtils;

/// <summary>
/// Abstract factory class for generating service clients.
/// </summary>
public interface IServiceClientFactory
{
    /// <summary>
    /// Create a new service client.
    /// </summary>
    /// <param name="serviceUrl">The base URL for the API.</param>
    /// <param name="sharedKeyBase64">The Azure API Managment shared key, as a base64 encoded string.</param>
    /// <param name="claims">The JWT claims for authorisation.</param>
    /// <typeparam name="T">The supported AutoRest type.</typeparam>
    /// <returns>The new client instance.</returns>
    T Create<T>(string serviceUrl, string sharedKeyBase64, params Claim[] claims)
        where T: ServiceClient<T>;
}
