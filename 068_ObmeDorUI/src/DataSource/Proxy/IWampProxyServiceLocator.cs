/*
 * Resolves a typed WAMP callee proxy with an optional interceptor that defaults to null; TProxy
 * must be a class.
 */
using System.Diagnostics.CodeAnalysis;
using WampSharp.V2;

namespace ObmeDor.UI.DataSource.Proxy;

[SuppressMessage("ReSharper", "PossibleInterfaceMemberAmbiguity")]
public interface IWampProxyServiceLocator
{
    TProxy GetProxy<TProxy>(ICalleeProxyInterceptor proxyInterceptor = null) where TProxy : class;
}
