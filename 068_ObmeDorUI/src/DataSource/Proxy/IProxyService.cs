/*
 * Registers a service on a WampSharp channel and returns an IAsyncDisposable that the caller owns.
 */
using System.Diagnostics.CodeAnalysis;
using WampSharp.V2;

namespace ObmeDor.UI.DataSource.Proxy;

[SuppressMessage("ReSharper", "InvertIf")]
public interface IProxyService
{
    Task<IAsyncDisposable> RegisterService(IWampChannel channel);
}
