using Serilog;
using WampSharp.V2;
using ObmeDor.UI.DataSource.Proxy;

namespace ObmeDor.UI.DataSource;

/// <summary>
/// A connection to one data source process over a reconnecting channel (RemoteDataSourceConnectionFactory): each
/// call resolves its proxy from the channel's current realm, so a reconnected realm is used; disposing closes the
/// channel (and its callee registrations) and hands the WAMP connection back.
/// </summary>
public class RemoteDataSourceConnection : IRemoteDataSourceConnection
{
    private readonly IWampConnection wampConnection;
    private readonly IDisposableReconnectingChannel channel;
    private readonly ICalleeProxyInterceptor calleeProxyInterceptor;
    private readonly ILogger logger;
    private readonly IWampProxyInvocationHandlerFactory wampProxyInvocationHandlerFactory;

    public RemoteDataSourceConnection(IWampConnection wampConnection,
        IDisposableReconnectingChannel channel,
        ICalleeProxyInterceptor calleeProxyInterceptor,
        ILogger logger,
        IWampProxyInvocationHandlerFactory wampProxyInvocationHandlerFactory)
    {
        this.wampConnection = wampConnection;
        this.channel = channel;
        this.calleeProxyInterceptor = calleeProxyInterceptor;
        this.logger = logger;
        this.wampProxyInvocationHandlerFactory = wampProxyInvocationHandlerFactory;
    }

    public Guid DataSourceProcessId => wampConnection.DataSourceProcessId;

    public Task<T> InvokeProxy<TProxy, T>(Func<TProxy, CancellationToken, Task<T>> proxyFunc, TimeSpan proxyTimeout, ILogger logger, CancellationToken cancellationToken)
        where TProxy : class
    {
        return wampProxyInvocationHandlerFactory
            .CreateHandler(channel.RealmProxy, calleeProxyInterceptor)
            .Get(proxyFunc, logger, cancellationToken);
    }

    public async ValueTask DisposeAsync()
    {
        try
        {
            await channel.DisposeAsync().ConfigureAwait(false);
        }
        catch (Exception e)
        {
            logger.Debug(e, "Error disposing the data source channel");
        }

        await wampConnection.DisposeAsync().ConfigureAwait(false);
    }
}
