using System.Security.Claims;

namespace Pelvazo.ApiUtils;

/// <summary>
/// Abstract factory class for creating SignalR clients.
/// </summary>
public interface ISignalRClientFactory
{
    /// <summary>
    /// Create a new SignalR client for interacting with SignalR Hubs on an Azure Functions server.
    /// </summary>
    /// <param name="handler">Implementation of actions called by the SignalR client.</param>
    /// <param name="serviceUrl">The root URL of the API where the Azure Function app is hosted.</param>
    /// <param name="hubPath">The path of the SignalR API.</param>
    /// <param name="sharedKeyBase64">The API Management shared-key, as a base64 encoded string.</param>
    /// <param name="claims">JWT claims passed to the API Management and Azure Functions app.</param>
    /// <returns>SignalR client instance.</returns>
    TClient Create<TClient, THandler>(THandler handler, string serviceUrl, string hubPath, string sharedKeyBase64, params Claim[] claims)
        where TClient: SignalRClient<THandler>;
}
