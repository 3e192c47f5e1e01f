/*
 * Forwards process creation and teardown to the remote IDataSourceProcessManager through a
 * DataGatewayRetryingClient. That client is built from the gateway exception handler, delayer and
 * logger. The cancellation token given at construction applies to every CreateProcess call, while
 * EndProcess is never cancelled by it.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Serilog;
using Pelvazo.DataGateway.Api;
using ObmeDor.UI.DataSource.DataSourceProcess;
using Pelvazo.Utilities;

namespace ObmeDor.UI.DataSource;

public class DataSourceProcessManager : IDataSourceProcessManager
{
    private CancellationToken cancellationToken;
    private readonly DataGatewayRetryingClient _dataGatewayRetryingClient;

    public DataSourceProcessManager(DataGatewayWampExceptionHandler gatewayWampExceptionHandler, IDelayer delayer, ILogger logger, CancellationToken cancellationToken)
    {
        this.cancellationToken = cancellationToken;
        _dataGatewayRetryingClient = new DataGatewayRetryingClient(gatewayWampExceptionHandler, delayer, logger);
    }

    /// <summary>
    /// The remote manager returns the new process's Guid, and it is returned as is.
    /// </summary>
    public async Task<Guid> CreateProcess(CreateDataSourceProcessOptions options)
    {
        var result = await _dataGatewayRetryingClient.Get<IDataSourceProcessManager, Guid>(m => m.CreateProcess(options), cancellationToken)
            .ConfigureAwait(false);

        return result;
    }

    public async Task EndProcess(Guid processId)
    {
        // CancellationToken.None means ending a process still runs after the constructor's token
        // has been cancelled.
        await _dataGatewayRetryingClient.Run<IDataSourceProcessManager>(m => m.EndProcess(processId), CancellationToken.None).ConfigureAwait(false);
    }
}
