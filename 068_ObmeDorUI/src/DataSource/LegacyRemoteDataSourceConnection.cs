using Serilog;
using WampSharp.V2;
using ObmeDor.UI.DataSource.Proxy;
using Pelvazo.Threading;
using Pelvazo.Utilities;

namespace ObmeDor.UI.DataSource;

/// <summary>
/// A connection to one data source process over the WAMP connection's own channel (LegacyRemoteDataSourceConnectionFactory):
/// the connection is checked before each call; disposing releases the proxy registrations, the stored file stream and
/// hands the WAMP connection back.
/// </summary>
public class LegacyRemoteDataSourceConnection : IRemoteDataSourceConnection
{
    /// <summary>
    /// Releasing one registration waits at most this long, so a dead process can't hold the release up.
    /// </summary>
    private static readonly TimeSpan RegistrationDisposeTimeout = TimeSpan.FromSeconds(30);

    private readonly IWampConnection wampConnection;
    private readonly IWampProxyInvocationHandlerFactory wampProxyInvocationHandlerFactory;
    private readonly StoredFileStreamProxy fileStreamProxy;
    private readonly ICalleeProxyInterceptor calleeProxyInterceptor;
    private readonly IDelayer delayer;
    private readonly ILogger logger;
    private readonly IEnumerable<IAsyncDisposable> proxyRegistrations;

    public LegacyRemoteDataSourceConnection(IWampConnection wampConnection,
        IWampProxyInvocationHandlerFactory wampProxyInvocationHandlerFactory,
        StoredFileStreamProxy fileStreamProxy,
        ICalleeProxyInterceptor calleeProxyInterceptor,
        IDelayer delayer,
        ILogger logger,
        IEnumerable<IAsyncDisposable> proxyRegistrations)
    {
        this.wampConnection = wampConnection;
        this.wampProxyInvocationHandlerFactory = wampProxyInvocationHandlerFactory;
        this.fileStreamProxy = fileStreamProxy;
        this.calleeProxyInterceptor = calleeProxyInterceptor;
        this.delayer = delayer;
        this.logger = logger;
        this.proxyRegistrations = proxyRegistrations;
    }

    public Guid DataSourceProcessId => wampConnection.DataSourceProcessId;

    public async Task<T> InvokeProxy<TProxy, T>(Func<TProxy, CancellationToken, Task<T>> proxyFunc, TimeSpan proxyTimeout, ILogger logger, CancellationToken cancellationToken)
        where TProxy : class
    {
        await wampConnection.EnsureValid(cancellationToken).ConfigureAwait(false);

        return await wampProxyInvocationHandlerFactory
            .CreateHandler(wampConnection.Channel.RealmProxy, calleeProxyInterceptor)
            .Get(proxyFunc, logger, cancellationToken)
            .ConfigureAwait(false);
    }

    public async ValueTask DisposeAsync()
    {
        foreach (var registration in proxyRegistrations)
        {
            try
            {
                await registration.DisposeAsync().AsTask().TimeoutAfter(delayer, RegistrationDisposeTimeout).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                logger.Debug(e, "Error disposing a data source proxy registration");
            }
        }

        fileStreamProxy.Dispose();

        await wampConnection.DisposeAsync().ConfigureAwait(false);
    }
}
