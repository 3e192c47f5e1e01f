/*
 * Decorates another cache proxy so that every call yields once and then runs the inner call
 * through the serializing exception handler. The handler passes its own token into the lambda, and
 * the lambda hands that token on to the inner proxy. Arguments reach the inner proxy unchanged.
 */
using Pelvazo.DataSourceProcess.Host.Api.Proxies;
using Pelvazo.Wamp;

namespace ObmeDor.UI.DataSource.Proxy;

/// <summary>
/// Wraps an untrusted sandbox <see cref="ICacheProxy"/> in an exception handler so as to return wrapped exceptions
/// </summary>
public class ExceptionHandlingCacheProxy : ICacheProxy
{
    private ICacheProxy proxy;
    private ISerializingExceptionHandler serializingExceptionHandler;

    public ExceptionHandlingCacheProxy(ICacheProxy proxy, ISerializingExceptionHandler serializingExceptionHandler)
    {
        this.proxy = proxy;
        this.serializingExceptionHandler = serializingExceptionHandler;
    }

    public async Task<string> GetOrAdd(string key, Guid valueFactoryId, string version, CancellationToken cancellationToken)
    {
        // Yielding first returns a pending task to the caller before the wrapped proxy runs, so
        // work or a throw inside the wrapped call happens in the continuation and not on the
        // caller's stack.
        await Task.Yield();
        // The lambda uses the token given by the handler, not the outer one, so any cancellation
        // the handler applies reaches the wrapped proxy.
        return await serializingExceptionHandler.SerializeExceptions(ct => proxy.GetOrAdd(key, valueFactoryId, version, ct), cancellationToken).ConfigureAwait(false);
    }

    public async Task<string> Overwrite(string key, Guid valueFactoryId, string version, CancellationToken cancellationToken)
    {
        await Task.Yield();
        return await serializingExceptionHandler.SerializeExceptions(ct => proxy.Overwrite(key, valueFactoryId, version, ct), cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// The serialized table id is passed through as received; converting it is left to the wrapped
    /// proxy.
    /// </summary>
    public async Task<string> GetOrAddTableProperty(Pelvazo.DataSourceProcess.Host.Api.Dto.TableId tableId, string key, Guid valueFactoryId, string version, CancellationToken cancellationToken)
    {
        await Task.Yield();
        return await serializingExceptionHandler.SerializeExceptions(ct => proxy.GetOrAddTableProperty(tableId, key, valueFactoryId, version, ct), cancellationToken).ConfigureAwait(false);
    }

    public async Task<string> GetOrAddTablesProperty(string key, Guid valueFactoryId, string version, CancellationToken cancellationToken)
    {
        await Task.Yield();
        return await serializingExceptionHandler.SerializeExceptions(ct => proxy.GetOrAddTablesProperty(key, valueFactoryId, version, ct), cancellationToken).ConfigureAwait(false);
    }
}
