/*
 * Wraps the remote data source client and adds retries to its one-shot calls. The Get overloads
 * and GetStream each run the underlying call through a retry strategy built fresh for that call.
 * The strategy retries channel and process start failures immediately. It retries WAMP
 * communication failures after a fixed delay and rethrows any other exception. GetEnumerable is
 * passed straight through without retry handling.
 */
using System;
using System.IO;
using Autofac.AttributeExtensions;
using Serilog;
using System.Net.WebSockets;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;
using Pelvazo.DataSourceProcess.Host.Api.Proxies;
using WampSharp.V2.Client;
using WampSharp.V2.Core.Contracts;
using ObmeDor.Core.Exceptions;
using ObmeDor.Core.Source;
using Pelvazo.Utilities;
using Pelvazo.Wamp;
using Pelvazo.DataSourceProcess.Api.Dto;

namespace ObmeDor.UI.DataSource
{
    /// <summary>
    ///     A client for setting up remote data source calls with retries configured
    /// </summary>
    [InstancePerLifetimeScope(As = new[] { typeof(IRetryingDataSourceClient) })]
    public class RetryingDataSourceClient : IRetryingDataSourceClient
    {
        /// <summary>
        ///     The underlying (non-retrying) RemoteDataSourceClient
        /// </summary>
        private IRemoteDataSourceClient remoteDataSourceClient;

        /// <summary>
        ///     The Serilog ILogger
        /// </summary>
        private ILogger defaultLogger;

        /// <summary>
        ///     The IDelayer
        /// </summary>
        private IDelayer delayer;

        /// <summary>
        ///     Initializes a new instance of the <see cref="RetryingDataSourceClient" /> class.
        /// </summary>
        /// <param name="client">The underlying (non-retrying) RemoteDataSourceProxyClient</param>
        /// <param name="injectedLogger">The Serilog ILogger</param>
        /// <param name="delayer">The IDelayer</param>
        public RetryingDataSourceClient(IRemoteDataSourceClient client, ILogger injectedLogger, IDelayer delayer)
        {
            remoteDataSourceClient = client;
            defaultLogger = injectedLogger;
            this.delayer = delayer;
        }

        // Uses the injected default logger for retry logging and calls the remote overload that
        // takes no logger.
        public Task<TOut> Get<TOut, TProxy>(
            IDataSourceProxyConnectionInfo connectionInfo,
            Func<TProxy, CancellationToken, Task<TOut>> proxyCall,
            TimeSpan proxyTimeout,
            CancellationToken cancellationToken)
            where TProxy : class
        {
            // The remote call receives the strategy's token ct, so cancelling cancellationToken
            // also stops retries through CancelOn.
            return Configure.Run(
                CreateRetryStrategy(defaultLogger, cancellationToken),
                ct => remoteDataSourceClient.Get(connectionInfo, proxyCall, proxyTimeout, ct));
        }

        // Same as the overload above, but the supplied logger is used both for retry logging and
        // by the remote call.
        public Task<TOut> Get<TOut, TProxy>(
            IDataSourceProxyConnectionInfo connectionInfo,
            Func<TProxy, CancellationToken, Task<TOut>> proxyCall,
            TimeSpan proxyTimeout,
            ILogger logger,
            CancellationToken cancellationToken)
            where TProxy : class
        {
            return Configure.Run(
                CreateRetryStrategy(logger, cancellationToken),
                ct => remoteDataSourceClient.Get(connectionInfo, proxyCall, proxyTimeout, logger, ct));
        }

        // Differs only in that proxyCall also receives a CancellationTokenId, which the remote
        // client supplies.
        public Task<TOut> Get<TOut, TProxy>(
            IDataSourceProxyConnectionInfo connectionInfo,
            Func<TProxy, CancellationTokenId, CancellationToken, Task<TOut>> proxyCall,
            TimeSpan proxyTimeout,
            ILogger logger,
            CancellationToken cancellationToken)
            where TProxy : class
        {
            return Configure.Run(
                CreateRetryStrategy(logger, cancellationToken),
                ct => remoteDataSourceClient.Get(connectionInfo, proxyCall, proxyTimeout, logger, ct));
        }

        public IAsyncEnumerable<TOut> GetEnumerable<TOut, TProxy>(
            IDataSourceProxyConnectionInfo connectionInfo,
            Func<TProxy, CancellationTokenId, CancellationToken, Task<EnumerableRequestId>> prepare,
            Func<TProxy, EnumerableRequestId, int, CancellationToken, Task<IEnumerable<TOut>>> moveNextBatch,
            Func<TProxy, EnumerableRequestId, CancellationToken, Task> finish,
            TimeSpan proxyTimeout,
            ILogger logger)
            where TProxy : class
        {
            // Enumeration is not wrapped in a retry strategy, so a failure while starting or
            // reading batches reaches the caller directly.
            return remoteDataSourceClient.GetEnumerable(connectionInfo, prepare, moveNextBatch, finish, proxyTimeout, logger);
        }

        public Task<Stream> GetStream<TProxy>(
            IDataSourceProxyConnectionInfo connectionInfo,
            Func<TProxy, CancellationToken, Task<StreamChunk>> openStream,
            Func<TProxy, Guid, CancellationToken, Task<StreamChunk>> readChunk,
            TimeSpan proxyTimeout,
            ILogger logger,
            CancellationToken cancellationToken)
            where TProxy : class
        {
            // The whole open-and-read setup is retried as one unit, so a retry opens the stream
            // again from the start.
            return Configure.Run(
                CreateRetryStrategy(logger, cancellationToken),
                ct => remoteDataSourceClient.GetStream(connectionInfo, openStream, readChunk, proxyTimeout, logger, ct));
        }

        // Builds a new strategy per call so the logger and cancellation token belong to that call.
        private IRetryStrategy CreateRetryStrategy(ILogger logger, CancellationToken cancellationToken)
        {
            // The conditions are checked in order. Channel and process start exceptions are
            // retried with zero delay and given up after a count of 2. Otherwise WAMP errors,
            // whether thrown directly or as the inner exception, wait WampErrorRetryDelay and are
            // given up after a count of 4. In both cases the last exception is rethrown; any other
            // exception is thrown without retrying.
            return Configure
                .When(Configure.Retry, IsGatewayOrDataSourceProcessException, s =>
                    Configure.GiveUpAndThrowLastAfter(Configure.Delay(s, TimeSpan.Zero, delayer), 2))
                .ElseWhen(e => IsWampError(e) || IsWampError(e.InnerException), s =>
                    Configure.GiveUpAndThrowLastAfter(
                        Configure.Delay(s, RemoteDataSourceConnectionFactory.WampErrorRetryDelay, delayer), 4))
                .ElseThrow()
                .OnRetry((e, a, i) => LogRetrying(i, e))
                .CancelOn(cancellationToken);

            // A local function that captures logger. OnRetry passes its third argument here, and
            // it is logged as the Attempt property.
            void LogRetrying(int attempt, Exception exception)
            {
                logger.ForContext("Attempt", attempt).Information(exception, "Retrying data source client error");
            }
        }

        /// <summary>
        ///     Determines whether the specified exception e is gateway or data source process exception.
        /// </summary>
        private static bool IsGatewayOrDataSourceProcessException(Exception e)
        {
            // Covers only connection, connection-timeout and failed-to-start-in-time exceptions.
            // Subclasses also match because the checks use is.
            return e is ChannelConnectionException || e is ChannelConnectionTimeoutException ||
                   e is DataSourceChannelOrProcessFailedToStartInTimeException;
        }

        /// <summary>
        ///     Determines whether the given exception is an error with the WAMP communication.
        /// </summary>
        private static bool IsWampError(Exception e)
        {
            // A null InnerException matches no pattern, so it returns false. A
            // VerboseWampException counts only for the three WAMP router errors that report a
            // missing procedure or registration.
            return e is WampConnectionBrokenException || e is WampSessionNotEstablishedException ||
                   e is WebSocketException || e is VerboseWampException we && (
                       we.ErrorUri == "wamp.error.no_such_procedure" ||
                       we.ErrorUri == "wamp.error.callee_unregistered" ||
                       we.ErrorUri == "wamp.error.no_such_registration");
        }
    }
}
