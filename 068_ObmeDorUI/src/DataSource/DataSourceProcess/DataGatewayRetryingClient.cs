/*
 * Wraps DataGatewayWampExceptionHandler calls in a retry policy. Each Get or Run builds a fresh
 * strategy bound to the caller's token and logging to the injected logger. The strategy retries
 * only DataSourceHostProcessFailedToStartException, waiting RemoteProcessRetryDelay (30 seconds)
 * through the delayer, and gives up at the limit of 4 by throwing the last exception. The handler
 * produces that exception from a serialized remote failure, so the two classes work as a pair.
 */
namespace ObmeDor.UI.DataSource.DataSourceProcess
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;
    using ObmeDor.Core.Exceptions;
    using Pelvazo.Logging;
    using Pelvazo.Utilities;

    public class DataGatewayRetryingClient
    {
        private readonly DataGatewayWampExceptionHandler dataGatewayWampExceptionHandler;
        private readonly IDelayer delayer;
        private readonly Serilog.ILogger logger;

        public DataGatewayRetryingClient(DataGatewayWampExceptionHandler dataGatewayWampExceptionHandler, IDelayer delayer, Serilog.ILogger logger)
        {
            this.dataGatewayWampExceptionHandler = dataGatewayWampExceptionHandler;
            this.delayer = delayer;
            this.logger = logger;
        }

        public Task<TOut> Get<TService, TOut>(Func<TService, Task<TOut>> proxyCall, CancellationToken cancellationToken) where TService : class
        {
            // The proxy call ignores the inner token ct2. Cancellation reaches the invocation
            // through the token ct that the strategy hands to the handler.
            return Configure.Run(CreateRetryStrategy(cancellationToken), ct => dataGatewayWampExceptionHandler.Get<TService, TOut>((s, ct2) => proxyCall(s), ct));
        }

        public Task Run<TService>(Func<TService, Task> proxyCall, CancellationToken cancellationToken) where TService : class
        {
            return Configure.Run(CreateRetryStrategy(cancellationToken), ct => dataGatewayWampExceptionHandler.Run<TService>((s, ct2) => proxyCall(s), ct));
        }

        /// <summary>
        /// The strategy is built per call, so its cancellation token is always the one passed to
        /// that Get or Run.
        /// </summary>
        private IRetryStrategy CreateRetryStrategy(CancellationToken cancellationToken) => Configure
            .Retry
            .CancelOn(cancellationToken)
            .LogTo(logger)
            .On<DataSourceHostProcessFailedToStartException>()
            .Delay(DataSourceProcess.RemoteProcessRetryDelay, delayer)
            .GiveUpAndThrowLastAfter(4);
    }
}
