/*
 * Builds the retry strategy used around each partition load, choosing the delay and the attempt
 * limit from the kind of exception. The branches are tried in order and the first match applies.
 * An exception that matches none of them is thrown, and the strategy logs to the given logger.
 */
using System;
using System.Net.WebSockets;
using Autofac.AttributeExtensions;
using Serilog;
using Pelvazo.Logging;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.Exceptions;
using ObmeDor.Core.Source;
using ObmeDor.Core.Warehouse;
using Pelvazo.Utilities;
using Pelvazo.Wamp;
using WampSharp.V2.Core.Contracts;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

/// <summary>
/// One shared instance is registered as IDataSourceMaterializationRetry, and it holds only the
/// delayer.
/// </summary>
[SingleInstance(As = new [] {typeof(IDataSourceMaterializationRetry)})]
public class DataSourceMaterializationRetry : IDataSourceMaterializationRetry
{
    public DataSourceMaterializationRetry(IDelayer delayer) { this.delayer = delayer; }

    public IRetryStrategy GetMaterializationRetryStrategy(IPipelineRetrySettings pipelineRetrySettings, ILogger logger) =>
        RetryStrategy(pipelineRetrySettings, logger);

    // The first branch applies only when pipeline retries are enabled. It covers non-WAMP
    // retryable data-source exceptions and DuplicateKeyException, waits MinutesBetweenRetries, and
    // has a limit of NumberOfRetries + 1 (3 gives 4). WAMP errors wait 5 minutes, then double,
    // with a limit of 5, whatever the pipeline setting. Transient table-read errors and
    // RetryableWarehouseException wait 500 ms, with a limit of 10.
    private IRetryStrategy RetryStrategy(IPipelineRetrySettings pipelineRetrySettings, ILogger logger) =>
        Configure.Retry
            .When(
                e => pipelineRetrySettings.PipelineRetriesEnabled
                     && ((!IsWampError(e) && IsRetryableDataSourceException(e))
                         || e is DuplicateKeyException),
                retry => Configure.Delay(retry, TimeSpan.FromMinutes(pipelineRetrySettings.MinutesBetweenRetries), delayer)
                    .GiveUpAndThrowLastAfter(pipelineRetrySettings.NumberOfRetries + 1))
            .ElseWhen(IsWampError,
                retry => Configure.DelayExponentially(retry, TimeSpan.FromMinutes(5), 2, delayer)
                    .GiveUpAndThrowLastAfter(5))
            .ElseWhen(e => e is DataSourceTableReadException {TransientError: true} or RetryableWarehouseException,
                retry => Configure.Delay(retry, TimeSpan.FromMilliseconds(500), delayer)
                    .GiveUpAndThrowLastAfter(10))
            .ElseThrow()
            .LogTo(logger);

    // A DataSourceException counts unless it is a DataSourceTableReadException whose CriticalError
    // is false. Such a non-critical read error skips the first branch and is retried only if
    // TransientError marks it.
    private static bool IsRetryableDataSourceException(Exception e) => e is DataSourceException and not DataSourceTableReadException { CriticalError: false };

    // A timeout counts directly. A DataSourceException is unwrapped one level to its inner
    // exception before the type check; other exceptions are checked as they are. A
    // VerboseWampException matches only with one of the three listed error URIs.
    private static bool IsWampError(Exception exception)
    {
        return exception is DataSourceOperationTimedOutException ||
               (exception is DataSourceException dataSourceException ? dataSourceException.InnerException : exception)
               is ChannelConnectionException
               or ChannelConnectionTimeoutException
               or WampConnectionBrokenException
               or WampSessionLostException
               or WebSocketException
               or VerboseWampException { ErrorUri: "wamp.error.no_such_procedure" or "wamp.error.callee_unregistered" or "wamp.error.no_such_registration" };
    }
    
    private readonly IDelayer delayer;
}
