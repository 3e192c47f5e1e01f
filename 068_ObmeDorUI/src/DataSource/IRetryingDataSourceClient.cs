/*
 * Declares the same five members as IRemoteDataSourceClient, with identical signatures, so a
 * caller can switch between the two with no change to its delegates. Every member takes a proxy
 * timeout, TProxy must be a reference type, and every delegate is marked [InstantHandle].
 */
using JetBrains.Annotations;
using Serilog;
using Pelvazo.DataSourceProcess.Api.Dto;
using Pelvazo.DataSourceProcess.Host.Api.Proxies;
using ObmeDor.Core.Source;

namespace ObmeDor.UI.DataSource;

public interface IRetryingDataSourceClient
{
    /// <summary>
    /// This is the simplest overload: it takes no logger, and the delegate receives only the proxy
    /// and a token.
    /// </summary>
    Task<TOut> Get<TOut, TProxy>(IDataSourceProxyConnectionInfo connectionInfo, [InstantHandle] Func<TProxy, CancellationToken, Task<TOut>> proxyCall, TimeSpan proxyTimeout, CancellationToken cancellationToken) where TProxy : class;
    Task<TOut> Get<TOut, TProxy>(IDataSourceProxyConnectionInfo connectionInfo, [InstantHandle] Func<TProxy, CancellationToken, Task<TOut>> proxyCall, TimeSpan proxyTimeout, ILogger logger, CancellationToken cancellationToken) where TProxy : class;
    /// <summary>
    /// The delegate receives a CancellationTokenId alongside the CancellationToken.
    /// </summary>
    Task<TOut> Get<TOut, TProxy>(IDataSourceProxyConnectionInfo connectionInfo, [InstantHandle] Func<TProxy, CancellationTokenId, CancellationToken, Task<TOut>> proxyCall, TimeSpan proxyTimeout, ILogger logger, CancellationToken cancellationToken) where TProxy : class;
    /// <summary>
    /// prepare creates the EnumerableRequestId that moveNextBatch and finish then take; this member
    /// has no CancellationToken parameter.
    /// </summary>
    IAsyncEnumerable<TOut> GetEnumerable<TOut, TProxy>(IDataSourceProxyConnectionInfo connectionInfo, [InstantHandle] Func<TProxy, CancellationTokenId, CancellationToken, Task<EnumerableRequestId>> prepare, [InstantHandle] Func<TProxy, EnumerableRequestId, int, CancellationToken, Task<IEnumerable<TOut>>> moveNextBatch, [InstantHandle] Func<TProxy, EnumerableRequestId, CancellationToken, Task> finish, TimeSpan proxyTimeout, ILogger logger) where TProxy : class;
    /// <summary>
    /// Needs two delegates: openStream, and readChunk, which is keyed by a Guid.
    /// </summary>
    Task<Stream> GetStream<TProxy>(IDataSourceProxyConnectionInfo connectionInfo, [InstantHandle] Func<TProxy, CancellationToken, Task<StreamChunk>> openStream, [InstantHandle] Func<TProxy, Guid, CancellationToken, Task<StreamChunk>> readChunk, TimeSpan proxyTimeout, ILogger logger, CancellationToken cancellationToken) where TProxy : class;
}
