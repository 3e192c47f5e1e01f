/*
 * Invokes a typed WAMP proxy with a Serilog logger: Get returns the call's result, while Run
 * awaits a call that returns nothing. TProxy must be a class.
 */
using System.Diagnostics.CodeAnalysis;
using Serilog;
using WampSharp.V2;

namespace ObmeDor.UI.DataSource.Proxy;

public interface IWampProxyInvocationHandler
{
    Task<TResult> Get<TProxy, TResult>(Func<TProxy, CancellationToken, Task<TResult>> proxyCall, ILogger logger, CancellationToken cancellationToken) where TProxy : class;
    Task Run<TProxy>(Func<TProxy, CancellationToken, Task> proxyCall, ILogger logger, CancellationToken cancellationToken) where TProxy : class;
}
