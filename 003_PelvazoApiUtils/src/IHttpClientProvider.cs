using System.Net.Http;

namespace Pelvazo.ApiUtils;

/// <summary>
/// Provides an HTTP client.
/// </summary>
public interface IHttpClientProvider
{
    /// <summary>
    /// Retrieve an HTTP client.
    /// </summary>
    /// <returns>The HTTP client.</returns>
    HttpClient GetClient();
}
