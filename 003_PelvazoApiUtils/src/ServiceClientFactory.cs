using System.Security.Claims;
using Microsoft.Rest;

namespace Pelvazo.ApiUtils;

/// <summary>
/// Factory class for generating AutoRest service clients.
/// </summary>
public class ServiceClientFactory : IServiceClientFactory
{
    private readonly IHttpClientProvider _httpClientProvider;

    /// <summary>
    /// Initializes a new instance of the <see cref="ServiceClientFactory"/> class.
    /// </summary>
    public ServiceClientFactory(IHttpClientProvider httpClientProvider)
    {
        _httpClientProvider = httpClientProvider;
    }

    /// <summary>
    /// Create a new service client.
    /// </summary>
    /// <param name="serviceUrl">The base URL for the API.</param>
    /// <param name="sharedKeyBase64">The Azure API Managment shared key, as a base64 encoded string.</param>
    /// <param name="claims">The JWT claims for authorisation.</param>
    /// <typeparam name="T">The supported AutoRest type.</typeparam>
    /// <returns>The new client instance.</returns>
    public T Create<T>(string serviceUrl, string sharedKeyBase64, params Claim[] claims)
        where T: ServiceClient<T>
    {
        // The service URL doubles as the token audience, so the gateway must expect the same
        // string, including any trailing slash.
        var tokenProvider = new SharedKeyTokenProvider(serviceUrl, sharedKeyBase64, null, claims);
        // T must expose a public constructor taking credentials, an HttpClient and a bool; false
        // asks the client not to dispose the shared HttpClient, which the provider keeps owning.
        dynamic client = System.Activator.CreateInstance(typeof(T), new TokenCredentials(tokenProvider), _httpClientProvider.GetClient(), false);
        // Set after construction because the constructor signature used here takes no base URI.
        client.BaseUri = new System.Uri(serviceUrl);
        return client;
    }
}
