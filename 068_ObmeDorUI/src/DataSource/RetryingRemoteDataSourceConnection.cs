using Polly;
using Serilog;

namespace ObmeDor.UI.DataSource;

/// <summary>
/// Runs each proxy call under the policy made for its proxy timeout (RemoteDataSourceConnectionFactory: one retry
/// on a remote procedure timeout, within twice the timeout).
/// </summary>
public class RetryingRemoteDataSourceConnection : IRemoteDataSourceConnection
{
    private readonly IRemoteDataSourceConnection connection;
    private readonly Func<TimeSpan, AsyncPolicy> policyForTimeout;

    public RetryingRemoteDataSourceConnection(IRemoteDataSourceConnection connection, Func<TimeSpan, AsyncPolicy> policyForTimeout)
    {
        this.connection = connection;
        this.policyForTimeout = policyForTimeout;
    }

    public Guid DataSourceProcessId => connection.DataSourceProcessId;

    public Task<T> InvokeProxy<TProxy, T>(Func<TProxy, CancellationToken, Task<T>> proxyFunc, TimeSpan proxyTimeout, ILogger logger, CancellationToken cancellationToken)
        where TProxy : class
    {
        return policyForTimeout(proxyTimeout)
            .ExecuteAsync(ct => connection.InvokeProxy(proxyFunc, proxyTimeout, logger, ct), cancellationToken, false);
    }

    public ValueTask DisposeAsync() => connection.DisposeAsync();
}
