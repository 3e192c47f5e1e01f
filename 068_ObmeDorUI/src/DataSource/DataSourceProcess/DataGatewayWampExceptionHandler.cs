/*
 * Invokes remote WAMP proxies through the invocation handler and turns their failures into domain
 * exceptions. Run is reshaped into the generic form by returning a dummy 0, so Get and Run share
 * one HandleExceptions. Connection-type WAMP errors become DataGatewayConnectionLostException. A
 * remote host-start failure becomes DataSourceHostProcessFailedToStartException, which
 * DataGatewayRetryingClient retries. A remote TaskCanceledException becomes
 * DataGatewayRefusedToStartDataSourceHostProcessException. Any other failure is logged and
 * rethrown unchanged.
 */
namespace ObmeDor.UI.DataSource.DataSourceProcess
{
    using System.Threading;
    using System.Threading.Tasks;
    using System.Linq;
    using System;
    using ObmeDor.Core.DomainModel.Processing;
    using ObmeDor.Core.Exceptions;
    using Pelvazo.Collections;
    using ObmeDor.UI.DataSource.Proxy;
    using Pelvazo.Wamp;
    using Serilog;

    public class DataGatewayWampExceptionHandler
    {
        private readonly ILogger logger;
        private readonly IWampProxyInvocationHandler invocationHandler;

        public DataGatewayWampExceptionHandler(Serilog.ILogger logger, IWampProxyInvocationHandler handler)
        {
            this.logger = logger;
            invocationHandler = handler;
        }

        public Task<TOut> Get<TService, TOut>(Func<TService, CancellationToken, Task<TOut>> proxyCall, CancellationToken cancellationToken) where TService : class
        {
            return HandleExceptions<TOut>(() => invocationHandler.Get<TService, TOut>(proxyCall, logger, cancellationToken));
        }

        public Task Run<TService>(Func<TService, CancellationToken, Task> proxyCall, CancellationToken cancellationToken) where TService : class
        {
            return HandleExceptions(async () =>
            {
                await invocationHandler.Run<TService>(proxyCall, logger, cancellationToken).ConfigureAwait(false);
                // The 0 is discarded. It only lets the non-generic call pass through the generic
                // HandleExceptions.
                return 0;
            });
        }

        private async Task<TOut> HandleExceptions<TOut>(Func<Task<TOut>> action)
        {
            try
            {
                // Yield returns control to the caller before action runs, so none of action's work
                // runs inside the caller's call to Get or Run.
                await Task.Yield();
                return await action().ConfigureAwait(false);
            }
            catch (VerboseWampException ex)
            {
                // The URIs checked in GatewayExceptionTypes mean the remote procedure or
                // registration is gone. Such errors are wrapped as a connection loss holding the
                // original.
                if (GatewayExceptionTypes.IsGatewayConnectionError(ex))
                {
                    throw new DataGatewayConnectionLostException(ex);
                }

                logger.Debug(ex, "Wamp Exception {WampErrorUri}: {@WampArgs}. Additional Details: {@WampDetails}. Keywords: {@WampArgumentKeywords}",
                    ex.ErrorUri, ex.Args, ex.Details, ex.Keywords);
                // A bare throw keeps the original WAMP exception and its stack after debug
                // logging.
                throw;
            }
            catch (PelvazoWampException ex)
            {
                logger.Information(ex, "Gateway Exception: {Message}", ex.Message);
                // Only the first inner exception is examined. The code needs at least one to be
                // present.
                var inner = ex.GetInnerExceptions().First();

                // Matching on the end of the serialized full type name accepts any namespace that
                // ends in .DataSourceHostProcessFailedToStartException.
                if (inner.OriginalTypeFullName.EndsWith(".DataSourceHostProcessFailedToStartException"))
                {
                    throw ConvertFromSerializedException(ex);
                }

                // A remote TaskCanceledException is read as the gateway refusing to start the host
                // process, not as local cancellation.
                if (inner.OriginalTypeFullName.EndsWith(typeof(TaskCanceledException).FullName))
                {
                    throw new DataGatewayRefusedToStartDataSourceHostProcessException(inner);
                }

                throw;
            }
        }

        private static DataSourceHostProcessFailedToStartException ConvertFromSerializedException(PelvazoWampException pelvazoWampException)
        {
            // Walks to the innermost DeserializedException and makes it the cause, unless its
            // message starts with the generic host-start text. In that case, or when there is no
            // DeserializedException inner at all, the outer WAMP exception is wrapped instead.
            return pelvazoWampException.InnerException.Maybe()
                .OfType<DeserializedException>()
                .Select(LastException)
                .Where(e => !(e.OriginalMessage?.StartsWith("The data source host process failed to start") == true))
                .Match(e => new DataSourceHostProcessFailedToStartException(e),
                    () => new DataSourceHostProcessFailedToStartException(pelvazoWampException));

            DeserializedException LastException(DeserializedException deserializedException)
            {
                while (deserializedException.InnerException is DeserializedException ex)
                {
                    deserializedException = ex;
                }

                return deserializedException;
            }
        }
    }
}
