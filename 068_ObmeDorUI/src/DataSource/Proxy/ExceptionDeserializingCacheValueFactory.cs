/*
 * Fetches a cache value from the remote value factory over WAMP through the proxy invocation
 * handler. A PelvazoWampException from that call is turned into a CacheValueFactoryException
 * carrying the original message and original type name of its first inner exception, so callers
 * see the remote failure rather than the transport wrapper. Any other exception passes through
 * unchanged.
 */
using System.Linq;
using Serilog;
using Pelvazo.DataSourceProcess.Api.Proxies;
using Pelvazo.DataSourceProcess.Host.Api;
using Pelvazo.Wamp;

namespace ObmeDor.UI.DataSource.Proxy;

public class ExceptionDeserializingCacheValueFactory : IExceptionDeserializingCacheValueFactory
{
    private IWampProxyInvocationHandler proxyInvocationHandler;
    private ILogger logger;

    public ExceptionDeserializingCacheValueFactory(IWampProxyInvocationHandler proxyInvocationHandler, ILogger logger)
    {
        this.proxyInvocationHandler = proxyInvocationHandler;
        this.logger = logger;
    }

    public async Task<string> GetValue(Guid valueFactoryId, CancellationToken cancellationToken)
    {
        try
        {
            return await proxyInvocationHandler.Get<ICacheValueFactoryProxy, string>((proxy, ct) => proxy.GetValue(valueFactoryId, ct), logger, cancellationToken).ConfigureAwait(false);
        }
        catch (PelvazoWampException e)
        {
            // First() throws InvalidOperationException if the WAMP exception carries no inner
            // exceptions, and that exception then replaces the original one.
            var innerException = e.GetInnerExceptions().First();

            throw new CacheValueFactoryException(innerException.OriginalMessage, innerException.OriginalTypeFullName);
        }
    }
}
