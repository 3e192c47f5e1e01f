/*
 * Singleton factory that builds a new StoredFileStreamProxy for each provider. It keeps no
 * reference to what it creates, so disposing each proxy is left to whoever receives it.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.Source;

namespace ObmeDor.UI.DataSource.Proxy;

[SingleInstance(As = new[] { typeof(IStoredFileStreamProxyFactory) })]
public class StoredFileStreamProxyFactory : IStoredFileStreamProxyFactory
{
    public StoredFileStreamProxy CreateProxy(IStoredFileStreamProvider storedFileStreamProvider)
    {
        return new StoredFileStreamProxy(storedFileStreamProvider);
    }
}
