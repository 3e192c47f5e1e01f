/*
 * Decorates a stored file stream proxy the same way as the cache decorator: each member yields
 * once, then runs the wrapped call inside the serializing exception handler with the token the
 * handler supplies. The chunked reading protocol passes through unchanged: OpenStream returns a
 * first chunk whose Id the caller then gives to ReadStream for the next chunks. Stream ids and
 * buffer sizes are not checked here; the wrapped proxy validates them and its exceptions go
 * through the handler.
 */
using Pelvazo.DataSourceProcess.Host.Api.Proxies;
using Pelvazo.Wamp;

namespace ObmeDor.UI.DataSource.Proxy;

/// <summary>
/// Wraps an untrusted sandbox <see cref="IStoredFileStreamProxy"/> in an exception handler so as to return wrapped exceptions
/// </summary>
public class ExceptionHandlingStoredFileStreamProxy : IStoredFileStreamProxy
{
    private IStoredFileStreamProxy storedFileStreamProxy;
    private ISerializingExceptionHandler serializingExceptionHandler;

    public ExceptionHandlingStoredFileStreamProxy(IStoredFileStreamProxy storedFileStreamProxy, ISerializingExceptionHandler serializingExceptionHandler)
    {
        this.storedFileStreamProxy = storedFileStreamProxy;
        this.serializingExceptionHandler = serializingExceptionHandler;
    }

    public async Task<string> FileName(CancellationToken cancellationToken)
    {
        // Yielding first keeps the wrapped call off the caller's stack, so even a wrapped proxy
        // that throws before returning a task has its exception pass through the handler in the
        // continuation.
        await Task.Yield();
        return await serializingExceptionHandler.SerializeExceptions(ct => storedFileStreamProxy.FileName(ct), cancellationToken).ConfigureAwait(false);
    }

    public async Task<bool> HasFile(CancellationToken cancellationToken)
    {
        await Task.Yield();
        return await serializingExceptionHandler.SerializeExceptions(ct => storedFileStreamProxy.HasFile(ct), cancellationToken).ConfigureAwait(false);
    }

    public async Task<string> ContentHash(CancellationToken cancellationToken)
    {
        await Task.Yield();
        return await serializingExceptionHandler.SerializeExceptions(ct => storedFileStreamProxy.ContentHash(ct), cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// The stream opened by the wrapped proxy stays with that proxy; this decorator holds no stream
    /// and has nothing to dispose.
    /// </summary>
    public async Task<StreamChunk> OpenStream(int bufferSize, CancellationToken cancellationToken)
    {
        await Task.Yield();
        return await serializingExceptionHandler.SerializeExceptions(ct => storedFileStreamProxy.OpenStream(bufferSize, ct), cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// An unknown id is rejected by the wrapped proxy, and that exception passes through the
    /// handler like any other failure.
    /// </summary>
    public async Task<StreamChunk> ReadStream(Guid id, int bufferSize, CancellationToken cancellationToken)
    {
        await Task.Yield();
        return await serializingExceptionHandler.SerializeExceptions(ct => storedFileStreamProxy.ReadStream(id, bufferSize, ct), cancellationToken).ConfigureAwait(false);
    }
}
