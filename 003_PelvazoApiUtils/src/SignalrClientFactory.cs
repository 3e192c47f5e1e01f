using System;
using System.Security.Claims;

namespace Pelvazo.ApiUtils;

/// <inheritdoc />
public class SignalRClientFactory: ISignalRClientFactory
{
    /// <inheritdoc />
    /// <summary>
    /// Create a SignalR client for connecting to the SignalRAzureFunctions.Server.
    /// </summary>
    /// <param name="handler">The handler for SignalR actions.</param>
    /// <param name="serviceUrl">The root URL of the server where Azure Functions are hosted.</param>
    /// <param name="hubPath">The URL path of the SignalR endpoints.</param>
    /// <param name="sharedKeyBase64">The shared secret as a base64 encoded string.</param>
    /// <param name="claims">The JWT claims to make available for authorisation.</param>
    public TClient Create<TClient, THandler>(THandler handler, string serviceUrl, string hubPath, string sharedKeyBase64, params Claim[] claims) where TClient: SignalRClient<THandler>
    {
        // The token audience is the service root, not the hub URL.
        var signalRTokenProvider = new SharedKeyTokenProvider(serviceUrl, sharedKeyBase64, null, claims);
        var hubUrl = new Uri(new Uri(serviceUrl.TrimEnd('/') + "/"), hubPath.TrimStart('/')).ToString();
        // TClient needs a public constructor of (THandler, string, ITokenProvider); the base
        // constructor is protected, so subclasses must declare their own public one.
        return (TClient) System.Activator.CreateInstance(typeof(TClient), handler, hubUrl, signalRTokenProvider);
    }
}
