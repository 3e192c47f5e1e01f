/*
 * Fixes the proxy type once, so callers can make proxy calls without restating it each time. Each
 * member passes its arguments on unchanged to the wrapped non-generic client. The only change is
 * the order: the timeout goes before the logger and the cancellation token.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using Serilog;

using Pelvazo.DataSourceProcess.Api.Dto;
using ObmeDor.Core.Source;

namespace ObmeDor.ModelUpdating
{
    /// <summary>
    /// Holds no state other than the wrapped client, and TProxy is limited to reference types to
    /// match the interface constraint.
    /// </summary>
    public class DataSourceClient<
        TProxy
    >
        : IDataSourceClient<TProxy>
        where TProxy : class
    {
        /// <summary>
        /// Set only by the constructor, and all four members delegate to it.
        /// </summary>
        private IDataSourceClient _dataSourceClient;

        public DataSourceClient(
            IDataSourceClient dataSourceClient
        )
        {
            _dataSourceClient = dataSourceClient
            ;
        }

        /// <summary>
        /// Passes no logger, so the wrapped client's logger-free overload is chosen; the
        /// cancellation token moves from before the timeout to after it.
        /// </summary>
        public Task<TOut> Get<TOut>(
            IDataSourceProxyConnectionInfo connectionInfo,
            Func<TProxy, CancellationToken, Task<TOut>> proxyCall,
            CancellationToken cancellationToken,
            TimeSpan proxyTimeout
        )
            => _dataSourceClient.Get<TOut, TProxy>(
                connectionInfo,
                proxyCall,
                proxyTimeout,
                cancellationToken
            );

        /// <summary>
        /// Same as the logger-free overload, except the optional logger is passed between the
        /// timeout and the token.
        /// </summary>
        public Task<TOut> Get<TOut>(
            IDataSourceProxyConnectionInfo connectionInfo,
            ILogger? logger,
            Func<TProxy, CancellationToken, Task<TOut>> proxyCall,
            CancellationToken cancellationToken,
            TimeSpan proxyTimeout
        )
            => _dataSourceClient.Get<TOut, TProxy>(
                connectionInfo,
                proxyCall,
                proxyTimeout,
                logger,
                cancellationToken
            );

        /// <summary>
        /// This overload is chosen over the previous one when the proxy call also takes a
        /// CancellationTokenId, which the wrapped client must supply when it invokes the callback.
        /// </summary>
        public Task<TOut> Get<TOut>(
            IDataSourceProxyConnectionInfo connectionInfo,
            ILogger? logger,
            Func<TProxy, CancellationTokenId, CancellationToken, Task<TOut>> proxyCall,
            CancellationToken cancellationToken,
            TimeSpan proxyTimeout
        )
            => _dataSourceClient.Get<TOut, TProxy>(
                connectionInfo,
                proxyCall,
                proxyTimeout,
                logger,
                cancellationToken
            );

        /// <summary>
        /// Unlike the Get overloads, this takes no cancellation token. The callback types link the
        /// three steps: prepare yields the EnumerableRequestId that moveNextBatch and finish take.
        /// </summary>
        public IAsyncEnumerable<TOut> GetEnumerable<TOut>(
            IDataSourceProxyConnectionInfo connectionInfo,
            ILogger? logger,
            Func<TProxy, CancellationTokenId, CancellationToken, Task<EnumerableRequestId>> prepare,
            Func<TProxy, EnumerableRequestId, int, CancellationToken, Task<IEnumerable<TOut>>> moveNextBatch,
            Func<TProxy, EnumerableRequestId, CancellationToken, Task> finish,
            TimeSpan proxyTimeout
        )
            => _dataSourceClient.GetEnumerable<TOut, TProxy>(
                connectionInfo,
                prepare,
                moveNextBatch,
                finish,
                proxyTimeout,
                logger
            );
    }
}
