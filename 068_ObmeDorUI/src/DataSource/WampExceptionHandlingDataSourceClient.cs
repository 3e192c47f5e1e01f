/*
 * Wraps a retrying data source client and turns failures from its WAMP calls into the
 * application's own exception types. Each public call hands its delegate to the wrapped client
 * inside HandleExceptions. That handler maps routing errors and remote failures to
 * DataSourceException, remote cancellations to OperationCanceledException, connection loss to
 * WampSessionLostException and timeouts to DataSourceOperationTimedOutException, logging some
 * cases first. Enumerated results get the same mapping on every step, so errors raised mid-stream
 * are translated too. A new instance is registered per lifetime scope.
 */
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using Newtonsoft.Json;
using Serilog;
using Serilog.Context;
using Pelvazo.Attributes;
using ObmeDor.Core.Exceptions;
using ObmeDor.Core.Source;
using ObmeDor.ModelUpdating;
using Pelvazo.Threading;
using Pelvazo.Wamp;
using DataSourceTableReadException = Pelvazo.DataSource.Api.Common.Exceptions.DataSourceTableReadException;
using System.Collections.Generic;
using System;
using System.Linq;
using System.Net.WebSockets;
using Pelvazo.Collections;
using Pelvazo.DataSourceProcess.Api.Dto;
using Pelvazo.DataSourceProcess.Host.Api.Proxies;
using WampSharp.V2.Core.Contracts;
using WampSharp.V2.Client;

namespace ObmeDor.UI.DataSource
{
    [InstancePerLifetimeScope(As = new[] { typeof(IDataSourceClient) })]
    public class WampExceptionHandlingDataSourceClient : IDataSourceClient
    {
        private readonly IRetryingDataSourceClient client;
        private readonly ILogger logger;

        public WampExceptionHandlingDataSourceClient(IRetryingDataSourceClient client, ILogger injectedLogger)
        {
            this.client = client;
            this.logger = injectedLogger;
        }

        public Task<TOut> Get<TOut, TProxy>(IDataSourceProxyConnectionInfo connectionInfo, Func<TProxy, CancellationToken, Task<TOut>> proxyCall, 
                TimeSpan proxyTimeout, CancellationToken cancellationToken) where TProxy : class
        {
            // The wrapped client gets no logger here, but the injected logger still records any
            // failure that is handled.
            return HandleExceptions(() => client.Get(connectionInfo, proxyCall, proxyTimeout, cancellationToken), connectionInfo, logger);
        }

        public Task<TOut> Get<TOut, TProxy>(IDataSourceProxyConnectionInfo connectionInfo, Func<TProxy, CancellationToken, Task<TOut>> proxyCall, 
            TimeSpan proxyTimeout, ILogger logger, CancellationToken cancellationToken) where TProxy : class
        {
            // The caller's logger parameter shadows the injected field, so it is used both for the
            // inner call and for logging failures.
            return HandleExceptions(() => client.Get(connectionInfo, proxyCall, proxyTimeout, logger, cancellationToken), connectionInfo, logger);
        }

        public Task<TOut> Get<TOut, TProxy>(IDataSourceProxyConnectionInfo connectionInfo, Func<TProxy, CancellationTokenId, CancellationToken, Task<TOut>> proxyCall, 
            TimeSpan proxyTimeout, ILogger logger, CancellationToken cancellationToken) where TProxy : class
        {
            return HandleExceptions(() => client.Get(connectionInfo, proxyCall, proxyTimeout, logger, cancellationToken), connectionInfo, logger);
        }

        public IAsyncEnumerable<TOut> GetEnumerable<TOut, TProxy>(IDataSourceProxyConnectionInfo connectionInfo, 
            Func<TProxy, CancellationTokenId, CancellationToken, Task<EnumerableRequestId>> prepare,
            Func<TProxy, EnumerableRequestId, int, CancellationToken, Task<IEnumerable<TOut>>> moveNextBatch,
            Func<TProxy, EnumerableRequestId, CancellationToken, Task> finish, TimeSpan proxyTimeout, ILogger logger) where TProxy : class
        {
            // The public signature has no token, so the work is delegated to an iterator whose
            // [EnumeratorCancellation] parameter receives the token a consumer passes through
            // WithCancellation.
            return GetEnumerableWithCancellation(connectionInfo, logger, prepare, moveNextBatch, finish, proxyTimeout);
        }

        private async IAsyncEnumerable<TOut> GetEnumerableWithCancellation<TOut, TProxy>(IDataSourceProxyConnectionInfo connectionInfo, ILogger logger, 
            Func<TProxy, CancellationTokenId, CancellationToken, Task<EnumerableRequestId>> prepare, Func<TProxy, EnumerableRequestId, int, CancellationToken, Task<IEnumerable<TOut>>> moveNextBatch, 
            Func<TProxy, EnumerableRequestId, CancellationToken, Task> finish, TimeSpan proxyTimeout, [EnumeratorCancellation] CancellationToken cancellationToken = default)
            where TProxy : class
        {
            // await using disposes the inner enumerator when the consumer stops early or an
            // exception leaves the loop.
            await using var enumerator = client.GetEnumerable(connectionInfo, prepare, moveNextBatch, finish, proxyTimeout, logger).WithCancellation(cancellationToken).ConfigureAwait(false).GetAsyncEnumerator();

            while (true)
            {
                // C# forbids yield return inside a try block with a catch clause, so each
                // MoveNextAsync is wrapped on its own instead of the whole loop.
                if (!await HandleExceptions(() => enumerator.MoveNextAsync(), connectionInfo, logger).ConfigureAwait(false))
                    break;

                yield return enumerator.Current;
            }
        }

        // A configured MoveNextAsync returns a ConfiguredValueTaskAwaitable rather than a Task.
        // This overload awaits it inside an async lambda, so the single Task-based handler can
        // catch its errors.
        private static Task<TOut> HandleExceptions<TOut>([InstantHandle] Func<ConfiguredValueTaskAwaitable<TOut>> action, IDataSourceProxyConnectionInfo connectionInfo, ILogger logger)
        {
            return HandleExceptions(async () =>
            {
                return await action();
            }, connectionInfo, logger);
        }

        public Task<Stream> GetStream<TProxy>(IDataSourceProxyConnectionInfo connectionInfo, Func<TProxy, CancellationToken, Task<StreamChunk>> openStream,
            Func<TProxy, Guid, CancellationToken, Task<StreamChunk>> readChunk, TimeSpan proxyTimeout, ILogger logger, CancellationToken cancellationToken) where TProxy : class
        {
            return HandleExceptions(() => client.GetStream(connectionInfo, openStream, readChunk, proxyTimeout, logger, cancellationToken), connectionInfo, logger);
        }

        // The order of the catch clauses matters. The cancellation filter must run before the
        // general PelvazoWampException clause, and OperationCanceledException must be rethrown
        // before the final catch-all can log it as unexpected.
        private static async Task<TOut> HandleExceptions<TOut>([InstantHandle] Func<Task<TOut>> action, IDataSourceProxyConnectionInfo connectionInfo, ILogger logger)
        {
            try
            {
                return await action().ConfigureAwait(false);
            }
            catch (VerboseWampException verboseWampEx)
            {
                // These routing errors become DataSourceException without a warning. Any other
                // error URI is logged with its arguments and details, then rethrown unchanged.
                if (IsRetryableWampException(verboseWampEx))
                {
                    throw new DataSourceException(verboseWampEx.Message, verboseWampEx);
                }

                logger.Warning(verboseWampEx, "Wamp Exception {WampErrorUri}: {@WampArgs}. Additional Details: {@WampDetails}. Keywords: {@WampArgumentKeywords}",
                    verboseWampEx.ErrorUri, verboseWampEx.Args, verboseWampEx.Details, verboseWampEx.Keywords);
                throw;
            }
            catch(PelvazoWampException cancelledEx) when(IsCancellationException(cancelledEx))
            {
                throw new OperationCanceledException("Remote operation cancelled", cancelledEx);
            }
            catch (PelvazoWampException remoteEx)
            {
                logger.Information(remoteEx, "Remote Exception: {Message}", remoteEx.Message);
                // The first deserialized inner exception describes the remote failure, and its
                // original type name and message drive the mapping below.
                DeserializedException outerException = remoteEx.GetInnerExceptions().First();
                // A remote table-read failure is matched by full type name and rebuilt as the core
                // exception, carrying its transient and critical flags. If it has no Properties,
                // it falls through to a plain DataSourceException.
                if (outerException.OriginalTypeFullName == typeof(DataSourceTableReadException).FullName && outerException.Properties != null)
                {
                    throw new ObmeDor.Core.Exceptions.DataSourceTableReadException(outerException.OriginalMessage, remoteEx)
                    {
                        TransientError = GetProperty<bool>("TransientError"),
                        CriticalError = GetProperty<bool>("CriticalError")
                    };
                }
                throw new DataSourceException(outerException.OriginalMessage, remoteEx);

                // Reads a flag stored as JSON text: a stored "true" deserializes to true. A
                // missing property gives default, which is false for bool.
                T GetProperty<T>(string propertyName)
                {
                    if(!outerException.Properties.TryGetValue(propertyName, out var jsonString))
                        return default;
                    return JsonConvert.DeserializeObject<T>(jsonString);
                }
            }
            catch (OperationCanceledException)
            {
                // This also catches TaskCanceledException, which derives from
                // OperationCanceledException, and rethrows it as is.
                throw;
            }
            catch (WampSessionNotEstablishedException wampSessionNotEstablished)
            {
                // The three connection-level failures below are each logged at debug level and
                // rethrown as WampSessionLostException carrying the connection info.
                logger.Debug(wampSessionNotEstablished, "Wamp session not established");
                throw new WampSessionLostException(connectionInfo, wampSessionNotEstablished);
            }
            catch (WampConnectionBrokenException wampConnectionBroken)
            {
                logger.Debug(wampConnectionBroken, "Wamp connection broken");
                throw new WampSessionLostException(connectionInfo, wampConnectionBroken);
            }
            catch (WebSocketException webSocketException)
            {
                logger.Debug(webSocketException, "An error occurred in the web socket connection");
                throw new WampSessionLostException(connectionInfo, webSocketException);
            }
            catch (TaskTimedOutException t)
            {
                throw new DataSourceOperationTimedOutException(t);
            }
            catch (Exception ex)
            {
                // Any other exception is logged as a warning and rethrown with its original stack
                // trace.
                logger.Warning(ex, "Unexpected exception during wamp call to data source process: {ExceptionMessage}", ex.Message);
                throw;
            }
        }

        private static bool IsCancellationException(PelvazoWampException ex)
        {
            // Compares exact full type names, so a remote exception of any other type, even one
            // derived from OperationCanceledException, is not treated as cancellation.
            return ex.GetInnerExceptions().First().OriginalTypeFullName.IsOneOf(typeof(OperationCanceledException).FullName, typeof(TaskCanceledException).FullName);
        }

        private static bool IsRetryableWampException(VerboseWampException e)
        {
            // The three router errors listed all say no callee is registered for the procedure, so
            // they count as retryable. Every other URI returns false.
            return e.ErrorUri switch
            {
                "wamp.error.no_such_procedure" or "wamp.error.callee_unregistered" or "wamp.error.no_such_registration" => true,
                _ => false
            };
        }
    }
}
