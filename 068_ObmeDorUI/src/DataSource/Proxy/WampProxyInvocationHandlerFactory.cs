/*
 * Creates invocation handlers bound to one WAMP realm. Each handler gets a locator that asks the
 * realm's services for callee proxies, a new DeserializingExceptionHandler and the shared delayer.
 */
namespace ObmeDor.UI.DataSource.Proxy;

using Autofac.AttributeExtensions;
using WampSharp.V2;
using WampSharp.V2.Client;
using WampSharp.V2.CalleeProxy;
using Pelvazo.Utilities;
using Pelvazo.Wamp;

[SingleInstance(As = new[] { typeof(IWampProxyInvocationHandlerFactory) })]
public class WampProxyInvocationHandlerFactory : IWampProxyInvocationHandlerFactory
{
    private readonly IDelayer delayer;

    public WampProxyInvocationHandlerFactory(IDelayer delayer)
    {
        this.delayer = delayer;
    }

    public IWampProxyInvocationHandler CreateHandler(
        IWampRealmProxy realmProxy,
        ICalleeProxyInterceptor? proxyInterceptor = null)
    {
        // A null interceptor is passed on with the null-forgiving operator, and GetProxy below
        // replaces a null interceptor with CalleeProxyInterceptor.Default.
        return new WampProxyInvocationHandler(
            new ProxyServiceLocator(realmProxy),
            proxyInterceptor!,
            new DeserializingExceptionHandler(),
            this.delayer);
    }

    private class ProxyServiceLocator : IWampProxyServiceLocator
    {
        private readonly IWampRealmProxy realmProxy;

        public ProxyServiceLocator(IWampRealmProxy realmProxy)
        {
            this.realmProxy = realmProxy;
        }

        public TProxy GetProxy<TProxy>(ICalleeProxyInterceptor? proxyInterceptor) where TProxy : class
        {
            // A callee proxy is requested from the realm on every call, and the locator keeps no
            // cache of its own.
            return this.realmProxy.Services.GetCalleeProxy<TProxy>(proxyInterceptor ?? CalleeProxyInterceptor.Default);
        }
    }
}
