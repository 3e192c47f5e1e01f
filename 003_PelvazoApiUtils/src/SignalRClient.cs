/*
 * Wraps a SignalR hub connection that gets its access token from an ITokenProvider, uses
 * AutoRest-style Newtonsoft JSON settings for payloads, and reconnects automatically after a drop.
 * The constructor only configures the builder. Connect builds the connection, lets the subclass
 * register its handlers through Subscribe, then retries StartAsync until it succeeds or is
 * cancelled. Connect may run once per instance, and DisposeAsync releases the connection only if
 * one was built.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.SignalR;
using Microsoft.AspNetCore.SignalR.Client;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Rest;
using Microsoft.Rest.Serialization;
using Newtonsoft.Json;

namespace Pelvazo.ApiUtils;

public abstract class SignalRClient<THandler>: IAsyncDisposable
{ 
    private readonly THandler _handler;
    private readonly ITokenProvider _tokenProvider;
    private bool _hasStarted;

    public IHubConnectionBuilder ConnectionBuilder { get; }
    public HubConnection Connection { get; private set; }

    protected SignalRClient(THandler handler, string hubUrl, ITokenProvider tokenProvider)
    {
        _handler = handler;
        _tokenProvider = tokenProvider;
        
        ConnectionBuilder = new HubConnectionBuilder()
            .WithUrl(hubUrl, o =>
            {
                // SignalR invokes this delegate whenever it needs a token, so the token is not
                // fixed when the client is constructed.
                o.AccessTokenProvider = GetAccessToken;
            })
            .AddNewtonsoftJsonProtocol(o => o.PayloadSerializerSettings = AutoRestJsonSerializerSettings())
            .WithAutomaticReconnect();
    }
    
    private async Task<string> GetAccessToken()
    {
        var token = await _tokenProvider.GetAuthenticationHeaderAsync(CancellationToken.None);
        // Parameter is the token without the "Bearer" scheme, which is the form
        // AccessTokenProvider expects.
        return token.Parameter;
    }

    private static JsonSerializerSettings AutoRestJsonSerializerSettings()
    {
        return new JsonSerializerSettings
        {
            DateFormatHandling = DateFormatHandling.IsoDateFormat, 
            DateTimeZoneHandling = DateTimeZoneHandling.Utc, 
            NullValueHandling = NullValueHandling.Ignore, 
            ReferenceLoopHandling = ReferenceLoopHandling.Serialize, 
            ContractResolver = new ReadOnlyJsonContractResolver(), 
            Converters =  
                {
                    new Iso8601TimeSpanConverter()
                }
        };
    }

    protected abstract void Subscribe(HubConnection connection, THandler handler);

    public async Task Connect(CancellationToken cancellationToken)
    {
        if (_hasStarted)
        {
            throw new InvalidOperationException("Connection already started");
        }

        // The flag is set before building, so a second call throws even while the first call is
        // still retrying.
        _hasStarted = true;
        
        Connection = ConnectionBuilder.Build();
        // Handlers are registered before StartAsync, so no incoming message arrives unhandled.
        Subscribe(Connection, _handler);

        while (true)
        {
            try
            {
                await Connection.StartAsync(cancellationToken);
                break;
            }
            catch
            {
                // Any start failure waits five seconds and tries again; once the token is
                // cancelled, Delay throws and ends the loop.
                await Task.Delay(5000, cancellationToken);
            }
        }
    }

    public async ValueTask DisposeAsync()
    {
        if (Connection != null)
        {
            await Connection.DisposeAsync();
        }
    }
}
