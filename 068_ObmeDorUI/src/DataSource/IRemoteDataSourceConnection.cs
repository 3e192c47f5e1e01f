using JetBrains.Annotations;
using Serilog;
using ObmeDor.UI.DataSource.Proxy;

namespace ObmeDor.UI.DataSource;

/// <summary>
/// A live connection to one data source process; dispose it to release it.
/// </summary>
public interface IRemoteDataSourceConnection : IAsyncDisposable
{
    /// <summary>
    /// WAMP connections must be tightly coupled to the data source processes so that if the process dies they don't linger.
    /// Provide the IDataSourceProcess Id of that process so that you don't obtain the WAMPconnections statically.
    /// </summary>
    Guid DataSourceProcessId { get; }
    /// <summary>
    /// Resolves a proxy of the requested type and runs the call under the given timeout.
    /// </summary>
    Task<T> InvokeProxy<TProxy, T>([InstantHandle] Func<TProxy, CancellationToken, Task<T>> proxyFunc, TimeSpan proxyTimeout, ILogger logger, CancellationToken cancellationToken) where TProxy : class;
}
