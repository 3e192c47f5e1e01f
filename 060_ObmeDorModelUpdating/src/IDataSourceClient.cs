using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Serilog;
using Pelvazo.Attributes;
using GarmeFen.Core.Caching;
using Pelvazo.DataSourceProcess.Api;
using Pelvazo.DataSourceProcess.Api.Dto;
using Pelvazo.DataSourceProcess.Host.Api.Proxies;
using ObmeDor.Core.Exceptions;
using ObmeDor.Core.Source;
using System.Diagnostics.CodeAnalysis;

namespace ObmeDor.ModelUpdating
{
    /// <summary>
    /// Every call creates the data-source host and client, runs the supplied function against the
    /// proxy, then closes the client and disposes the host. Nothing is kept between calls. TProxy
    /// must be a reference type that matches the host's API version. Timeouts cover the whole
    /// response: a slow result throws in the client while the host stays alive. Pass
    /// Timeout.InfiniteTimeSpan to wait without limit.
    /// </summary>
    public interface IDataSourceClient
    {
        /// <summary>
        /// Creates the data source host and client using <paramref name="connectionInfo"/>, invokes the function with the client, <br />
        /// closes the client and disposes the host.
        /// </summary>
        /// <param name="connectionInfo"> Information to create the client </param>
        /// <param name="proxyCall"> The action to call with the created client, avoid loops as this isn't called on another thread </param>
        /// <param name="proxyTimeout">
        ///     Time to wait for a full response. Results larger than this will throw in the client and the
        ///     server will remain alive. To set no timeout set to <see cref="Timeout.InfiniteTimeSpan" />.
        /// </param>
        /// <param name="cancellationToken"> Cancellation token </param>
        /// <typeparam name="TOut"> Return type from action </typeparam>
        /// <typeparam name="TProxy"> Proxy type to connect to, must match data source host api version </typeparam>
        /// <returns> The result of the action </returns>
        /// <exception cref="DataSourceCommunicationException"> Could not communicate with host </exception>
        Task<TOut> Get<TOut, TProxy>(
            IDataSourceProxyConnectionInfo connectionInfo,
            Func<TProxy, CancellationToken, Task<TOut>> proxyCall,
            TimeSpan proxyTimeout,
            CancellationToken cancellationToken)
        where TProxy : class;

        /// <summary>
        /// Creates the data source host and client using <paramref name="connectionInfo"/>, invokes the function with the client, <br />
        /// closes the client and disposes the host.
        /// </summary>
        /// <param name="connectionInfo"> Information to create the client </param>
        /// <param name="proxyCall"> The action to call with the created client, avoid loops as this isn't called on another thread </param>
        /// <param name="proxyTimeout">
        ///     Time to wait for a full response. Results larger than this will throw in the client and the
        ///     server will remain alive. To set no timeout set to <see cref="Timeout.InfiniteTimeSpan" />.
        /// </param>
        /// <param name="cancellationToken"> Cancellation token </param>
        /// <typeparam name="TOut"> Return type from action </typeparam>
        /// <typeparam name="TProxy"> Proxy type to connect to, must match data source host api version </typeparam>
        /// <returns> The result of the action </returns>
        /// <exception cref="DataSourceCommunicationException"> Could not communicate with host </exception>
        Task<TOut> Get<TOut, TProxy>(
            IDataSourceProxyConnectionInfo connectionInfo,
            Func<TProxy, CancellationToken, Task<TOut>> proxyCall,
            TimeSpan proxyTimeout,
            ILogger logger,
            CancellationToken cancellationToken)
            where TProxy : class;

        /// <summary>
        /// Same as the logging overload, except the proxy call also receives a CancellationTokenId
        /// next to the local token.
        /// </summary>
        Task<TOut> Get<TOut, TProxy>(
            IDataSourceProxyConnectionInfo connectionInfo,
            Func<TProxy, CancellationTokenId, CancellationToken, Task<TOut>> proxyCall,
            TimeSpan proxyTimeout,
            ILogger logger,
            CancellationToken cancellationToken)
            where TProxy : class;

        /// <summary>
        /// Reads results in three steps against one host. prepare returns an EnumerableRequestId.
        /// moveNextBatch is called with that id and an int and returns each batch. finish is then
        /// called with the id. There is no cancellation token parameter here, unlike the other
        /// members.
        /// </summary>
        [ExcludeFromCodeCoverage]
        IAsyncEnumerable<TOut> GetEnumerable<TOut, TProxy>(
            IDataSourceProxyConnectionInfo connectionInfo,
            Func<TProxy, CancellationTokenId, CancellationToken, Task<EnumerableRequestId>> prepare,
            Func<TProxy, EnumerableRequestId, int, CancellationToken, Task<IEnumerable<TOut>>> moveNextBatch,
            Func<TProxy, EnumerableRequestId, CancellationToken, Task> finish,
            TimeSpan proxyTimeout,
            ILogger logger)
            where TProxy : class;

        /// <summary>
        /// Selects a stream using the method chosen in this configuration system, and the ids of that entity
        /// (i.e. a file system will need the same file id and the data source would need the same query id), and iterates over the
        /// stream chunks. This method takes care of opening and closing the stream.
        /// </summary>
        /// <typeparam name="TProxy"> Proxy type to connect to </typeparam>
        /// <param name="proxyTimeout"> The time to wait for the expected stream (i.e. has the file system got the file id and is this valid) </param>
        Task<Stream> GetStream<TProxy>(
            IDataSourceProxyConnectionInfo connectionInfo,
            Func<TProxy, CancellationToken, Task<StreamChunk>> openStream,
            Func<TProxy, Guid, CancellationToken, Task<StreamChunk>> readChunk,
            TimeSpan proxyTimeout,
            ILogger logger,
            CancellationToken cancellationToken)
            where TProxy : class;
    }
}
