/*
 * Creates an invocation handler for a WAMP realm proxy; the callee interceptor is optional and
 * defaults to null.
 */
using WampSharp.V2;
using WampSharp.V2.Client;

namespace ObmeDor.UI.DataSource.Proxy;

public interface IWampProxyInvocationHandlerFactory
{
    IWampProxyInvocationHandler CreateHandler(IWampRealmProxy realmProxy, ICalleeProxyInterceptor proxyInterceptor = null);
}
