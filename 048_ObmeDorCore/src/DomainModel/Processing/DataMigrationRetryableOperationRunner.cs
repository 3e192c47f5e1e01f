/*
 * Runs a data-migration action, synchronous or asynchronous, under a retry strategy that is
 * rebuilt on every call and wrapped with the caller's cancellation token. The strategy retries
 * only transient data-source table read failures and retryable warehouse exceptions, logs to the
 * given logger, waits 500 ms through the injected delayer between attempts, and rethrows the last
 * exception once the attempt limit is reached.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using Serilog;
using Pelvazo.Attributes;
using Pelvazo.Logging;
using ObmeDor.Core.Exceptions;
using ObmeDor.Core.Warehouse;
using Pelvazo.Utilities;

namespace ObmeDor.Core.DomainModel.Processing;

/// <summary>
/// Registered as one shared instance behind its interface; it holds only readonly injected
/// settings, and each call builds its own strategy, so calls share no retry state.
/// </summary>
[SingleInstance(As = new[] { typeof(IDataMigrationRetryableOperationRunner) })]
internal class DataMigrationRetryableOperationRunner : IDataMigrationRetryableOperationRunner
{
    private readonly IDelayer _delayer;
    private readonly GarmeFen.Core.Settings.New.DataSourceConnectionMaximumRetries _maximumRetries;

    public DataMigrationRetryableOperationRunner(IDelayer delayer, GarmeFen.Core.Settings.New.DataSourceConnectionMaximumRetries maximumRetries)
    {
        _delayer = delayer;
        _maximumRetries = maximumRetries;
    }

    public void RunWithRetry([InstantHandle] Action<CancellationToken> action, ILogger logger, CancellationToken cancellationToken)
    {
        Configure.Run(Configure.CancelOn(RetryStrategy(logger), cancellationToken), action);
    }

    public Task RunWithRetry([InstantHandle(RequireAwait = true)] Func<CancellationToken, Task> action, ILogger logger, CancellationToken cancellationToken)
    {
        return Configure.Run(Configure.CancelOn(RetryStrategy(logger), cancellationToken), action);
    }

    // Layers the strategy from the inside out: filter by IsRetryableException, log, add a 500 ms
    // delay, then cap attempts. The cap is the configured maximum plus one, so a setting of 3
    // passes 4.
    private IRetryStrategy RetryStrategy(ILogger logger)
    {
        return Configure.GiveUpAndThrowLastAfter(Configure.Delay(Configure.When(Configure.Retry, IsRetryableException)
                                                                           .LogTo(logger),
                                                                 TimeSpan.FromMilliseconds(500),
                                                                 _delayer),
                                                 _maximumRetries + 1);
    }

    // A table read failure counts only when its TransientError flag is true; any
    // RetryableWarehouseException, subclasses included, always counts; every other exception is
    // not retried.
    private static bool IsRetryableException(System.Exception exception)
    {
        return exception switch
        {
            DataSourceTableReadException { TransientError: true } => true,
            RetryableWarehouseException => true,
            _ => false
        };
    }
}
