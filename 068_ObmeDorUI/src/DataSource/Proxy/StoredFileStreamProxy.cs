/*
 * Serves a stored file to a remote reader in chunks. OpenStream opens a new stream from the
 * provider, keeps it under a fresh Guid and returns the first chunk; ReadStream reads the next
 * chunk from a kept stream by that id. Each chunk carries the id, the number of bytes read and
 * those bytes as Base64. Streams stay in the concurrent dictionary until Dispose closes every kept
 * stream and empties it.
 */
using System.Collections.Concurrent;
using System.IO;
using Pelvazo.DataSourceProcess.Host.Api.Proxies;
using ObmeDor.Core.Source;

namespace ObmeDor.UI.DataSource.Proxy;

public class StoredFileStreamProxyException : ApplicationException
{
    public StoredFileStreamProxyException(string message) : base(message)
    {
    }
}

public class StoredFileStreamProxy : IStoredFileStreamProxy, IDisposable
{
    private readonly IStoredFileStreamProvider storedFileStreamProvider;
    private readonly ConcurrentDictionary<Guid, Stream> _streams;

    public StoredFileStreamProxy(
        IStoredFileStreamProvider storedFileStreamProvider)
    {
        this.storedFileStreamProvider = storedFileStreamProvider;
        _streams = new ConcurrentDictionary<Guid, Stream>();
    }

    public Task<string> FileName(CancellationToken cancellationToken)
    {
        return Task.FromResult(storedFileStreamProvider.FileName);
    }

    public Task<bool> HasFile(CancellationToken cancellationToken)
    {
        return Task.FromResult(storedFileStreamProvider.HasFile);
    }

    public Task<string> ContentHash(CancellationToken cancellationToken)
    {
        return Task.FromResult(storedFileStreamProvider.ContentHash);
    }

    public Task<StreamChunk> OpenStream(int bufferSize, CancellationToken cancellationToken)
    {
        var stream = storedFileStreamProvider.OpenStream();
        var id = Guid.NewGuid();

        // The stream is kept before the first read, so it stays registered under its id even if
        // that read throws.
        if (!_streams.TryAdd(id, stream))
        {
            throw new StoredFileStreamProxyException("Failed to add stream");
        }

        return ReadFromStream(id, stream, bufferSize, cancellationToken);
    }

    public Task<StreamChunk> ReadStream(Guid streamId, int bufferSize, CancellationToken cancellationToken)
    {
        // An id that was never issued, or whose stream was removed by Dispose, ends in this
        // exception.
        if (!_streams.TryGetValue(streamId, out var stream))
        {
            throw new StoredFileStreamProxyException($"Failed to open a stream with the given id '{streamId}'");
        }

        return ReadFromStream(streamId, stream, bufferSize, cancellationToken);
    }

    private static async Task<StreamChunk> ReadFromStream(Guid streamId, Stream stream, int bufferSize, CancellationToken cancellationToken)
    {
        // A negative size is rejected before any buffer is allocated; zero is allowed and yields
        // an empty chunk.
        if (bufferSize < 0)
        {
            throw new ArgumentOutOfRangeException(nameof(bufferSize), bufferSize, "Buffer size must not be negative");
        }

        var result = new StreamChunk { Id = streamId };

        var count = bufferSize;
        // For seekable streams the read is capped at the bytes left, e.g. length 1000, position
        // 900, bufferSize 256 gives count 100; at the end the count is 0. A non-seekable stream
        // always gets the full bufferSize.
        if (stream.CanSeek)
        {
            var remaining = Math.Max(0L, stream.Length - stream.Position);
            count = (int)Math.Min(bufferSize, remaining);
        }

        var buffer = new byte[count];

        // ReadAsync may return fewer bytes than requested, and 0 at the end of the stream, so
        // BytesRead rather than count tells the caller how much data came back.
        result.BytesRead = await stream.ReadAsync(
            buffer: buffer,
            offset: 0,
            count: count,
            cancellationToken: cancellationToken);

        // Only the bytes actually read are encoded, so a zero-byte read gives an empty string.
        result.EncodedData = Convert.ToBase64String(buffer, 0, result.BytesRead);

        return result;
    }

    /// <summary>
    /// Disposes every kept stream and then clears the dictionary, after which any earlier id fails
    /// in ReadStream.
    /// </summary>
    public void Dispose()
    {
        foreach (var stream in _streams.Values)
        {
            stream.Dispose();
        }

        _streams.Clear();
    }
}
