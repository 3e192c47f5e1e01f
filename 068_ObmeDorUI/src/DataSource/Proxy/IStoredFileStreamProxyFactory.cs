/*
 * Wraps a stored file stream provider in a StoredFileStreamProxy.
 */
using ObmeDor.Core.Source;

namespace ObmeDor.UI.DataSource.Proxy;

public interface IStoredFileStreamProxyFactory
{
    StoredFileStreamProxy CreateProxy(IStoredFileStreamProvider storedFileStreamProvider);
}
