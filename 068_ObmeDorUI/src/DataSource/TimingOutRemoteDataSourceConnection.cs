using Serilog;
using ObmeDor.Core.Exceptions;
using Pelvazo.Threading;
using Pelvazo.Utilities;

namespace ObmeDor.UI.DataSource;

/// <summary>
/// Gives each proxy call the caller's proxy timeout: a call that has not answered in time fails with
/// <see cref="DataSourceRemoteProcedureTimeoutException"/> (which the retrying connection retries once); the
/// remote call itself is not cancelled.
/// </summary>
public class TimingOutRemoteDataSourceConnection : IRemoteDataSourceConnection
{
    private readonly IRemoteDataSourceConnection connection;
    private readonly IDelayer delayer;
    private readonly Func<ILogger, ILogger> withProcessContext;

    public TimingOutRemoteDataSourceConnection(IRemoteDataSourceConnection connection, IDelayer delayer, Func<ILogger, ILogger> withProcessContext)
    {
        this.connection = connection;
        this.delayer = delayer;
        this.withProcessContext = withProcessContext;
    }

    public Guid DataSourceProcessId => connection.DataSourceProcessId;

    public async Task<T> InvokeProxy<TProxy, T>(Func<TProxy, CancellationToken, Task<T>> proxyFunc, TimeSpan proxyTimeout, ILogger logger, CancellationToken cancellationToken)
        where TProxy : class
    {
        try
        {
            return await connection.InvokeProxy(proxyFunc, proxyTimeout, logger, cancellationToken)
                .TimeoutAfter(delayer, proxyTimeout, cancellationToken)
                .ConfigureAwait(false);
        }
        catch (TaskTimedOutException e)
        {
            var exception = new DataSourceRemoteProcedureTimeoutException(proxyTimeout, typeof(TProxy), e);
            withProcessContext(logger).Warning(exception, "Data source proxy call timed out");
            throw exception;
        }
    }

    public ValueTask DisposeAsync() => connection.DisposeAsync();
}
