/*
 * Runs caller delegates against a typed proxy on a data source's connection and returns a single
 * result, a batched async sequence or a chunked stream. Every member takes a proxy timeout, TProxy
 * must be a reference type, and every delegate parameter is marked [InstantHandle], the JetBrains
 * hint that the delegate is used only during the call and not kept.
 */
using JetBrains.Annotations;
using Serilog;
using Pelvazo.DataSourceProcess.Api.Dto;
using ObmeDor.Core.Source;
using Pelvazo.DataSourceProcess.Host.Api.Proxies;

namespace ObmeDor.UI.DataSource;

public interface IRemoteDataSourceClient
{
    Task<TOut> Get<TOut, TProxy>(IDataSourceProxyConnectionInfo connectionInfo, [InstantHandle] Func<TProxy, CancellationToken, Task<TOut>> proxyCall, TimeSpan proxyTimeout, CancellationToken cancellationToken) where TProxy : class;
    /// <summary>
    /// Differs from the first overload only in also taking a Serilog logger.
    /// </summary>
    Task<TOut> Get<TOut, TProxy>(IDataSourceProxyConnectionInfo connectionInfo, [InstantHandle] Func<TProxy, CancellationToken, Task<TOut>> proxyCall, TimeSpan proxyTimeout, ILogger logger, CancellationToken cancellationToken) where TProxy : class;
    /// <summary>
    /// Also hands the delegate a CancellationTokenId next to the local CancellationToken.
    /// </summary>
    Task<TOut> Get<TOut, TProxy>(IDataSourceProxyConnectionInfo connectionInfo, [InstantHandle] Func<TProxy, CancellationTokenId, CancellationToken, Task<TOut>> proxyCall, TimeSpan proxyTimeout, ILogger logger, CancellationToken cancellationToken) where TProxy : class;
    /// <summary>
    /// The three delegates share one EnumerableRequestId: prepare produces it, and moveNextBatch,
    /// which also takes an int, and finish both receive it. Unlike the other members, this one
    /// takes no CancellationToken parameter.
    /// </summary>
    IAsyncEnumerable<TOut> GetEnumerable<TOut, TProxy>(IDataSourceProxyConnectionInfo connectionInfo, [InstantHandle] Func<TProxy, CancellationTokenId, CancellationToken, Task<EnumerableRequestId>> prepare, [InstantHandle] Func<TProxy, EnumerableRequestId, int, CancellationToken, Task<IEnumerable<TOut>>> moveNextBatch, [InstantHandle] Func<TProxy, EnumerableRequestId, CancellationToken, Task> finish, TimeSpan proxyTimeout, ILogger logger) where TProxy : class;
    /// <summary>
    /// openStream yields a StreamChunk and readChunk fetches further chunks by a Guid, while the
    /// caller gets back one Stream.
    /// </summary>
    Task<Stream> GetStream<TProxy>(IDataSourceProxyConnectionInfo connectionInfo, [InstantHandle] Func<TProxy, CancellationToken, Task<StreamChunk>> openStream, [InstantHandle] Func<TProxy, Guid, CancellationToken, Task<StreamChunk>> readChunk, TimeSpan proxyTimeout, ILogger logger, CancellationToken cancellationToken) where TProxy : class;
}
