/*
 * Runs calls against a remote data source process over a connection from the injected factory, in
 * three shapes: one awaited result, a lazily pulled row sequence, or a stream. Each call opens its
 * own connection and invokes a proxy delegate with a per-call timeout and a logger tagged with the
 * connection's DataSourceProcessId. The single-result and sequence shapes dispose the connection
 * when they end. Calls that take a CancellationTokenId go through WithCancellation: if the local
 * token fires or the remote side cancels, it sends a Cancel for that id and briefly waits for the
 * pending call before rethrowing. Sequences follow a fixed order: prepare, then numbered batch
 * reads until an empty batch, then finish through TryFinish, which rethrows only cancellation and
 * logs other errors.
 */
using Pelvazo.DataSourceProcess.Api.Dto;
using Pelvazo.DataSourceProcess.Host.Api.Proxies;
using Pelvazo.Wamp;
#nullable enable
namespace ObmeDor.UI.DataSource
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using Autofac.AttributeExtensions;
    using Dasync.Collections;
    using Pelvazo.DataSourceProcess.Api.Proxies;
    using ObmeDor.Core.Source;
    using Nito.AsyncEx;
    using Serilog;
    using Pelvazo.Threading;
    using Attributes = Pelvazo.Attributes;

    /// <summary>
    /// Autofac creates one instance per lifetime scope and registers it as IRemoteDataSourceClient,
    /// so callers resolve the interface rather than this class.
    /// </summary>
    [InstancePerLifetimeScope(As = new[] { typeof(IRemoteDataSourceClient) })]
    public class RemoteDataSourceClient : IRemoteDataSourceClient
    {
        // Gives a connection for each call; every public method asks it for one before touching a
        // proxy.
        private readonly IRemoteDataSourceConnectionFactory connectionFactory;

        // Used only by the Get overload that takes no logger; the other methods use the logger
        // their caller passes.
        private readonly ILogger defaultLogger;

        public RemoteDataSourceClient(IRemoteDataSourceConnectionFactory remoteDataSourceConnectionFactory, ILogger injectedLogger)
        {
            connectionFactory = remoteDataSourceConnectionFactory;
            defaultLogger = injectedLogger;
        }

        // Same as the logger-taking Get below, but with the injected default logger, so connection
        // handling and disposal are identical.
        public Task<TOut> Get<TOut, TProxy>(IDataSourceProxyConnectionInfo connectionInfo, Func<TProxy, CancellationToken, Task<TOut>> proxyCall, TimeSpan proxyTimeout, CancellationToken cancellationToken)
            where TProxy : class
        {
            return Get(connectionInfo, proxyCall, proxyTimeout, defaultLogger, cancellationToken);
        }

        // Runs one proxy call with no remote cancellation id. The local token is the only
        // cancellation, and no Cancel message is sent to the remote side when it fires.
        public async Task<TOut> Get<TOut, TProxy>(IDataSourceProxyConnectionInfo connectionInfo, Func<TProxy, CancellationToken, Task<TOut>> proxyCall, TimeSpan proxyTimeout, ILogger logger, CancellationToken cancellationToken)
            where TProxy : class
        {
            // The same token goes to the factory, so cancellation covers obtaining the connection
            // as well as the call itself.
            var connection = await connectionFactory.GetConnection(connectionInfo, logger, cancellationToken)
                                      .ConfigureAwait(false);

            // The connection is disposed asynchronously when the block exits, whether the call
            // returns or throws. ConfigureAwait(false) keeps that disposal off the captured
            // context, like every other await in this class.
            await using (var _ = connection.ConfigureAwait(false))
            {
                // Tagging the logger with DataSourceProcessId lets log entries from this call be
                // matched to the remote process that served it.
                return await connection.InvokeProxy(proxyCall, proxyTimeout, WithConnectionId(logger, connection.DataSourceProcessId), cancellationToken)
                                       .ConfigureAwait(false);
            }
        }

        // Variant for remote procedures that accept a CancellationTokenId. The id created in
        // WithCancellation is threaded into proxyCall, so when the local token fires the remote
        // procedure is sent a Cancel for that id and is not just abandoned.
        public async Task<TOut> Get<TOut, TProxy>(IDataSourceProxyConnectionInfo connectionInfo, Func<TProxy, CancellationTokenId, CancellationToken, Task<TOut>> proxyCall, TimeSpan proxyTimeout, ILogger logger, CancellationToken cancellationToken)
            where TProxy : class
        {
            // Connection handling matches the overload above: the connection comes from the
            // factory and is disposed when the block ends.
            var connection = await connectionFactory.GetConnection(connectionInfo, logger, cancellationToken)
                                      .ConfigureAwait(false);

            await using (var _ = connection.ConfigureAwait(false))
            {
                // The inner lambda adapts the three-argument proxyCall to the two-argument shape
                // InvokeProxy expects by closing over the id. The token goes both to InvokeProxy
                // and, inside WithCancellation, to WaitAsync, so either path may observe
                // cancellation first.
                return await WithCancellation(
                                              connection,
                                              cancellationToken,
                                              cancellationTokenId => connection.InvokeProxy<TProxy, TOut>(
                                                                                                          (proxy, ct) => proxyCall(
                                                                                                                                   proxy,
                                                                                                                                   cancellationTokenId,
                                                                                                                                   ct),
                                                                                                          proxyTimeout,
                                                                                                          WithConnectionId(logger, connection.DataSourceProcessId),
                                                                                                          cancellationToken),
                                              WithConnectionId(logger, connection.DataSourceProcessId))
                   .ConfigureAwait(false);
            }
        }

        // Returns a lazy sequence: nothing is sent until it is enumerated. Each enumeration opens
        // its own connection and runs prepare, the batch reads and finish again from the start.
        public IAsyncEnumerable<TOut> GetEnumerable<TOut, TProxy>(IDataSourceProxyConnectionInfo                             connectionInfo,
                                                                  Func<TProxy, CancellationTokenId, CancellationToken, Task<EnumerableRequestId>>        prepare,
                                                                  Func<TProxy, EnumerableRequestId, int, CancellationToken, Task<IEnumerable<TOut>>>     moveNextBatch,
                                                                  Func<TProxy, EnumerableRequestId, CancellationToken, Task>                             finish,
                                                                  TimeSpan                                                                               proxyTimeout,
                                                                  ILogger                                                                                logger)
            where TProxy : class
        {
            // The producer delegate runs on enumeration. yield.CancellationToken is the
            // enumerator's token and plays the role the cancellationToken parameter plays in the
            // other methods.
            return new AsyncEnumerable<TOut>(async yield =>
                                             {
                                                 // UsingAsync holds the connection for the whole
                                                 // producer delegate, so one connection serves
                                                 // prepare, every batch and finish.
                                                 await (await connectionFactory.GetConnection(connectionInfo, logger, yield.CancellationToken)
                                                                 .ConfigureAwait(false))
                                                       .UsingAsync(
                                                                   async connection =>
                                                                   {
                                                                       // Only prepare receives the CancellationTokenId, so
                                                                       // cancelling the enumeration sends a Cancel naming
                                                                       // the procedure that prepare started; the batch and
                                                                       // finish calls get no id.
                                                                       await WithCancellation(
                                                                                              connection,
                                                                                              yield.CancellationToken,
                                                                                              async cancellationTokenId =>
                                                                                              {
                                                                                                  // prepare returns the EnumerableRequestId that names
                                                                                                  // this enumeration on the remote side; every later
                                                                                                  // batch and finish call carries it.
                                                                                                  var requestId = await connection
                                                                                                                  .InvokeProxy<TProxy, EnumerableRequestId>(
                                                                                                                                                            (p, ct) =>
                                                                                                                                                                prepare(
                                                                                                                                                                        p,
                                                                                                                                                                        cancellationTokenId,
                                                                                                                                                                        ct),
                                                                                                                                                            proxyTimeout,
                                                                                                                                                            logger,
                                                                                                                                                            yield.CancellationToken)
                                                                                                                  .ConfigureAwait(false);

                                                                                                  // The logger is enriched only after prepare, so
                                                                                                  // prepare's log entries lack DataSourceProcessId and
                                                                                                  // RequestId, while all batch and finish entries
                                                                                                  // carry both.
                                                                                                  logger = WithConnectionId(logger, connection.DataSourceProcessId)
                                                                                                          .ForContext("RequestId", requestId);

                                                                                                  // Batch reads run inside the task that
                                                                                                  // WithCancellation waits on, so a cancellation
                                                                                                  // during any batch, or between rows, also triggers
                                                                                                  // the Cancel message for the prepare id.
                                                                                                  await YieldRows(connection, requestId, yield, moveNextBatch, finish, logger, proxyTimeout)
                                                                                                      .ConfigureAwait(false);

                                                                                                  // WithCancellation needs a Task<TOut>; this 0 is a
                                                                                                  // throwaway result and is discarded.
                                                                                                  return 0;
                                                                                              },
                                                                                              logger)
                                                                           .ConfigureAwait(false);
                                                                   })
                                                       .ConfigureAwait(false);
                                             });
        }

        // Opens a connection and hands it, with the two delegates, to a DataSourceStream. No proxy
        // call is made here, and this method never disposes the connection.
        public async Task<Stream> GetStream<TProxy>(IDataSourceProxyConnectionInfo                               connectionInfo,
                                                    Func<TProxy, CancellationToken, Task<StreamChunk>>           openStream,
                                                    Func<TProxy, Guid, CancellationToken, Task<StreamChunk>>     readChunk,
                                                    TimeSpan                                                     proxyTimeout,
                                                    ILogger                                                      logger,
                                                    CancellationToken                                            cancellationToken)
            where TProxy : class
        {
            var connection = await connectionFactory.GetConnection(
                                                     connectionInfo,
                                                     logger,
                                                     cancellationToken)
                                      .ConfigureAwait(false);

            // The stream gets the already tagged logger, so its entries carry DataSourceProcessId
            // like those of the other calls.
            return new DataSourceStream<TProxy>(
                                                connection,
                                                openStream,
                                                readChunk,
                                                proxyTimeout,
                                                WithConnectionId(logger, connection
                                                   .DataSourceProcessId));
        }

        // Returns a new contextual logger with DataSourceProcessId added as a property; the logger
        // passed in is left unchanged.
        private static ILogger WithConnectionId(ILogger logger, Guid dataSourceProcessId)
        {
            return logger
                  .ForContext("DataSourceProcessId", dataSourceProcessId);
        }

        // Pulls numbered batches from the remote enumeration and yields their rows to the
        // consumer, stopping at the first empty batch. The finish call is attached to the context
        // that wraps the loop.
        private static Task YieldRows<TOut, TProxy>(IRemoteDataSourceConnection                         connection,
                                                    EnumerableRequestId                                 requestId,
                                                    AsyncEnumerator<TOut>.Yield                         yield,
                                                    Func<TProxy, EnumerableRequestId, int, CancellationToken, Task<IEnumerable<TOut>>>
                                                                       moveNextBatch,
                                                    Func<TProxy, EnumerableRequestId, CancellationToken, Task> finish,
                                                    ILogger                                             logger,
                                                    TimeSpan                                                               proxyTimeout)
            where TProxy : class
        {
            // The GenericAsyncContext is built with TryFinish as its callback, and the batch loop
            // runs inside its UsingAsync, which ties the remote finish call to the end of the
            // loop.
            return new GenericAsyncContext(
                                           async () => { await TryFinish(connection, requestId, finish, logger, proxyTimeout).ConfigureAwait(false); }).UsingAsync(
                                                                                                                                                                  async _ =>
                                                                                                                                                                  {
                                                                                                                                                                      // Batch numbers start at 0 and are sent before the
                                                                                                                                                                      // increment, so the requests ask for 0, 1, 2 and so
                                                                                                                                                                      // on. For example, batches of 3, 2 and 0 rows make
                                                                                                                                                                      // three calls, yield 5 rows and end on the empty
                                                                                                                                                                      // third batch.
                                                                                                                                                                      int                          batchNumber = 0;
                                                                                                                                                                      IReadOnlyList<TOut>          blockResult;
                                                                                                                                                                      // The do-while always makes at least one batch
                                                                                                                                                                      // request; if the remote enumeration is empty, the
                                                                                                                                                                      // first batch yields nothing and ends the loop.
                                                                                                                                                                      do
                                                                                                                                                                      {
                                                                                                                                                                          // The whole batch is awaited before any of its rows
                                                                                                                                                                          // is yielded, so a request for the next batch is
                                                                                                                                                                          // never in flight while the current rows are being
                                                                                                                                                                          // handed out.
                                                                                                                                                                          blockResult = await ReadBatch()
                                                                                                                                                                                       .ConfigureAwait(false);

                                                                                                                                                                          // Incremented only after a successful read, so a
                                                                                                                                                                          // failing read logs the number of the batch it asked
                                                                                                                                                                          // for, not the next one.
                                                                                                                                                                          batchNumber++;

                                                                                                                                                                          foreach (var row in blockResult)
                                                                                                                                                                          {
                                                                                                                                                                              // Checked before each row, so a cancelled consumer
                                                                                                                                                                              // stops mid-batch instead of receiving the rest of
                                                                                                                                                                              // an already fetched batch.
                                                                                                                                                                              yield.CancellationToken
                                                                                                                                                                                   .ThrowIfCancellationRequested();
                                                                                                                                                                              // The next batch is requested only after the foreach
                                                                                                                                                                              // has passed every row of the current batch to
                                                                                                                                                                              // ReturnAsync.
                                                                                                                                                                              await yield.ReturnAsync(row)
                                                                                                                                                                                         .ConfigureAwait(false);
                                                                                                                                                                          }
                                                                                                                                                                      } while (blockResult.Any());

                                                                                                                                                                      // Local function that reads the current batchNumber
                                                                                                                                                                      // together with the captured connection and request
                                                                                                                                                                      // id. Both catch blocks log with the batch number
                                                                                                                                                                      // and rethrow, so a failed read still ends the
                                                                                                                                                                      // enumeration with its error.
                                                                                                                                                                      async Task<IReadOnlyList<TOut>> ReadBatch()
                                                                                                                                                                      {
                                                                                                                                                                          try
                                                                                                                                                                          {
                                                                                                                                                                              // ToList materializes the remote IEnumerable once,
                                                                                                                                                                              // so the foreach and the Any check in the loop
                                                                                                                                                                              // condition work on the same list.
                                                                                                                                                                              return (await connection
                                                                                                                                                                                             .InvokeProxy<TProxy, IEnumerable<TOut>>(
                                                                                                                                                                                                                                     (p, ct)
                                                                                                                                                                                                                                         => moveNextBatch(
                                                                                                                                                                                                                                                          p,
                                                                                                                                                                                                                                                          requestId,
                                                                                                                                                                                                                                                          batchNumber,
                                                                                                                                                                                                                                                          ct),
                                                                                                                                                                                                                                     proxyTimeout,
                                                                                                                                                                                                                                     logger,
                                                                                                                                                                                                                                     yield.CancellationToken)
                                                                                                                                                                                             .ConfigureAwait(false))
                                                                                                                                                                                   .ToList();
                                                                                                                                                                          }
                                                                                                                                                                          catch (VerboseWampException ex)
                                                                                                                                                                          {
                                                                                                                                                                              // WAMP errors also get their details, arguments and
                                                                                                                                                                              // keywords attached to the log entry.
                                                                                                                                                                              LogWampException(logger, ex, batchNumber);

                                                                                                                                                                              // A bare throw rethrows the original exception with
                                                                                                                                                                              // its stack trace intact.
                                                                                                                                                                              throw;
                                                                                                                                                                          }
                                                                                                                                                                          catch (Exception ex)
                                                                                                                                                                          {
                                                                                                                                                                              // Any other exception type is logged without a WAMP
                                                                                                                                                                              // payload, with the same message and batch number.
                                                                                                                                                                              logger
                                                                                                                                                                                 .ForContext("BatchNumber", batchNumber)
                                                                                                                                                                                 .Debug(ex, "Failed to read next batch");

                                                                                                                                                                              throw;
                                                                                                                                                                          }
                                                                                                                                                                      }
                                                                                                                                                                  });
        }

        // Turns the WAMP error's payloads into strings so they can be attached as structured log
        // properties. The true flag makes Serilog destructure the dictionaries and the sequence
        // instead of logging each as a single ToString value.
        private static void LogWampException(ILogger logger, VerboseWampException exception, int batchNumber)
        {
            // Keys are kept as they are; only the values are converted to strings.
            var additionalDetails = exception.Details.ToDictionary(kvp => kvp.Key, kvp => kvp.Value.ToString());
            var arguments         = exception.Args.Select(a => a.ToString());
            var keywords          = exception.Keywords.ToDictionary(kvp => kvp.Key, kvp => kvp.Value.ToString());

            // BatchNumber is the number that was sent with the failing request.
            logger
               .ForContext("Keywords", keywords, true)
               .ForContext("Arguments", arguments, true)
               .ForContext("AdditionalDetails", additionalDetails, true)
               .ForContext("BatchNumber", batchNumber)
               .Debug(exception, "Failed to read next batch");
        }

        // Sends finish for the request id and keeps cleanup errors from replacing the outcome of
        // the enumeration. Only OperationCanceledException is rethrown; all other exceptions are
        // logged and swallowed.
        private static async Task TryFinish<TProxy>(IRemoteDataSourceConnection        connection,
                                                    EnumerableRequestId                requestId,
                                                    Func<TProxy, EnumerableRequestId, CancellationToken, Task> finish,
                                                    ILogger logger,
                                                    TimeSpan                                                    proxyTimeout)
            where TProxy : class
        {
            try
            {
                // CancellationToken.None lets the finish call still be sent after the
                // enumeration's token has fired; proxyTimeout is still passed for this call.
                await connection.InvokeProxy<TProxy>(
                                             (p, ct) => finish(p, requestId, ct),
                                             proxyTimeout,
                                             logger,
                                             CancellationToken.None)
                                .ConfigureAwait(false);
            }
            catch (OperationCanceledException)
            {
                // Cancellation is not swallowed, so an OperationCanceledException from the finish
                // call propagates.
                throw;
            }
            catch (VerboseWampException ex)
            {
                // WAMP errors from finish are logged at Verbose, below the Debug level used for
                // other failures.
                logger.Verbose(ex, "Failed to clean up data source enumeration procedure");
            }
            catch (Exception ex)
            {
                // Other failures are logged at Debug and also swallowed, so a failed finish does
                // not turn a completed enumeration into a failed one.
                logger.Debug(ex, "Failed to clean up data source enumeration procedure");
            }
        }

        // Asks the remote side, over the same connection, to cancel what was started with this
        // CancellationTokenId. It uses a fixed 30 second timeout instead of the caller's
        // proxyTimeout.
        private static Task Cancel(IRemoteDataSourceConnection connection, CancellationTokenId cancellationTokenId, ILogger logger)
        {
            // CancellationToken.None is used because this runs after the caller's token has
            // already fired; passing that token could abort the Cancel message itself.
            return connection.InvokeProxy<ICancellationProxy>(
                                                              (cancellationProxy, ct) => cancellationProxy.Cancel(cancellationTokenId, ct),
                                                              TimeSpan.FromSeconds(30),
                                                              logger,
                                                              CancellationToken.None);
        }

        // Starts remoteProcedureCall with a fresh CancellationTokenId and awaits it against the
        // local token. On OperationCanceledException, from the token or from the remote call, it
        // sends Cancel for that id, waits up to 5 seconds for the pending call, then rethrows. The
        // delegate is invoked once, immediately, which is what the InstantHandle attribute marks.
        private static async Task<TOut> WithCancellation<TOut>(
            IRemoteDataSourceConnection connection,
            CancellationToken                                              token,
            [Attributes.InstantHandle] Func<CancellationTokenId, Task<TOut>>         remoteProcedureCall,
            ILogger            logger)
        {
            // An already cancelled token throws here, before any id is made or remote call
            // started, so no Cancel message is needed.
            token.ThrowIfCancellationRequested();

            // A new id per call, so each Cancel message names only the procedure started by this
            // call.
            var cancellationTokenId   = CancellationTokenId.New();
            // The call is started before the try, so its task keeps running even if the wait below
            // is abandoned, and SmallTimeout later checks that same task.
            var remoteProcedureCallTask = remoteProcedureCall(cancellationTokenId);

            try
            {
                // WaitAsync from Nito.AsyncEx ends the wait with OperationCanceledException when
                // the token fires, but it does not stop remoteProcedureCallTask itself; that is
                // why a Cancel message follows.
                return await remoteProcedureCallTask.WaitAsync(token)
                                                    .ConfigureAwait(false);
            }
            catch (OperationCanceledException ex)
            {
                logger.Debug(ex, "Operation was cancelled either by the remote procedure or the cancellation token");

                // The remote procedure is told to stop through the id it received when it was
                // started.
                await Cancel(connection, cancellationTokenId, logger)
                    .ConfigureAwait(false);

                // Delays the rethrow until the pending task completes or 5 seconds pass, whichever
                // comes first.
                await SmallTimeout().ConfigureAwait(false);

                // The original OperationCanceledException is rethrown, so callers see a
                // cancellation and not a timeout or a result.
                throw;

                // Local function inside the catch, so it can use remoteProcedureCallTask and
                // logger directly.
                async Task SmallTimeout()
                {
                    var waitFor = TimeSpan.FromSeconds(5d);

                    // Any exception during this wait is swallowed, so it cannot replace the
                    // cancellation exception rethrown afterwards.
                    try
                    {
                        // WhenAny returns the first task to finish and does not throw for a
                        // faulted one; a result other than remoteProcedureCallTask means the 5
                        // second delay won.
                        if (await Task
                                 .WhenAny(
                                          remoteProcedureCallTask,
                                          Task.Delay(waitFor, CancellationToken.None))
                                 .ConfigureAwait(false) !=
                            remoteProcedureCallTask)
                        {
                            logger.Debug("Pending request did not finish in time");

                            // The still-running task is passed to Ignore and is not awaited again
                            // here.
                            remoteProcedureCallTask.Ignore();
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }
    }
}
