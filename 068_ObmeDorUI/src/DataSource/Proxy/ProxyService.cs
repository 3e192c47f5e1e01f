/*
 * Registers the wrapped object as a WAMP callee on a channel's realm. It uses the capability
 * registration interceptor over a default interceptor with empty register options, so methods
 * tagged with CapabilityProcedureAttribute are registered too.
 */
using WampSharp.V2;
using WampSharp.V2.Core.Contracts;

namespace ObmeDor.UI.DataSource.Proxy;

public class ProxyService<TProxy> : IProxyService
{
    private readonly TProxy proxy;

    public ProxyService(TProxy proxy)
    {
        this.proxy = proxy;
    }

    public Task<IAsyncDisposable> RegisterService(IWampChannel channel)
    {
        return channel.RealmProxy.Services.RegisterCallee(proxy, new CapabilityRegistrationInterceptor(new CalleeRegistrationInterceptor(new RegisterOptions())));
    }
}
