/*
 * Declares calls that run caller-supplied callbacks against a proxy of type TProxy: single-result
 * calls in three shapes and one batched enumeration. Callers reach the proxy instance only inside
 * the callbacks they pass in.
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
    /// TProxy can be covariant because it appears only as an argument of Func parameters. As a
    /// result, an IDataSourceClient&lt;Derived&gt; can stand in for an
    /// IDataSourceClient&lt;Base&gt;.
    /// </summary>
    public interface IDataSourceClient<
        out TProxy
    >
        where TProxy : class
    {
        Task<TOut> Get<TOut>(
            IDataSourceProxyConnectionInfo connectionInfo,
            Func<TProxy, CancellationToken, Task<TOut>> proxyCall,
            CancellationToken cancellationToken,
            TimeSpan proxyTimeout
        );

        Task<TOut> Get<TOut>(
            IDataSourceProxyConnectionInfo connectionInfo,
            ILogger? logger,
            Func<TProxy, CancellationToken, Task<TOut>> proxyCall,
            CancellationToken cancellationToken,
            TimeSpan proxyTimeout
        );

        /// <summary>
        /// The callback also receives a CancellationTokenId alongside the token.
        /// </summary>
        Task<TOut> Get<TOut>(
            IDataSourceProxyConnectionInfo connectionInfo,
            ILogger? logger,
            Func<TProxy, CancellationTokenId, CancellationToken, Task<TOut>> proxyCall,
            CancellationToken cancellationToken,
            TimeSpan proxyTimeout
        );

        IAsyncEnumerable<TOut> GetEnumerable<TOut>(
            IDataSourceProxyConnectionInfo connectionInfo,
            ILogger? logger,
            Func<TProxy, CancellationTokenId, CancellationToken, Task<EnumerableRequestId>> prepare,
            Func<TProxy, EnumerableRequestId, int, CancellationToken, Task<IEnumerable<TOut>>> moveNextBatch,
            Func<TProxy, EnumerableRequestId, CancellationToken, Task> finish,
            TimeSpan proxyTimeout
        );
    }
}
