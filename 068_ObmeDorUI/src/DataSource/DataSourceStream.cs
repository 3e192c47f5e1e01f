/*
 * Serves reads from a byte buffer holding the decoded current chunk, and calls the connection only
 * once that buffer is used up, so ReadAsync and NextChunk share buffer, bufferOffset, streamId and
 * endOfFile. Read simply blocks on ReadAsync, and Position counts the bytes handed out so far.
 * Seeking, Length, writing and setting Position all throw NotSupportedException. Dispose is the
 * one place the connection is released.
 */
using System.IO;
using Serilog;
using Pelvazo.DataSourceProcess.Host.Api.Proxies;

namespace ObmeDor.UI.DataSource;

/// <summary>
/// A read-only, forward-only stream over a data source process's chunked stream (RemoteDataSourceClient.GetStream):
/// the first read opens the remote stream, later reads ask for the next chunk by the stream's id until a chunk
/// reports the end. Each chunk's text is base64. The stream holds the connection and disposes it when disposed.
/// </summary>
public class DataSourceStream<TProxy> : Stream
    where TProxy : class
{
    private readonly IRemoteDataSourceConnection connection;
    private readonly Func<TProxy, CancellationToken, Task<StreamChunk>> openStream;
    private readonly Func<TProxy, Guid, CancellationToken, Task<StreamChunk>> readChunk;
    private readonly TimeSpan proxyTimeout;
    private readonly ILogger logger;

    /// <summary>
    /// Null until the first chunk arrives; while it is null, NextChunk calls openStream instead of
    /// readChunk.
    /// </summary>
    private Guid? streamId;
    private byte[] buffer = Array.Empty<byte>();
    private int bufferOffset;
    private bool endOfFile;
    private long position;
    private bool disposed;

    public DataSourceStream(IRemoteDataSourceConnection connection,
        Func<TProxy, CancellationToken, Task<StreamChunk>> openStream,
        Func<TProxy, Guid, CancellationToken, Task<StreamChunk>> readChunk,
        TimeSpan proxyTimeout,
        ILogger logger)
    {
        this.connection = connection;
        this.openStream = openStream;
        this.readChunk = readChunk;
        this.proxyTimeout = proxyTimeout;
        this.logger = logger;
    }

    public override bool CanRead => true;
    public override bool CanSeek => false;
    public override bool CanWrite => false;
    public override long Length => throw new NotSupportedException();

    public override long Position
    {
        get => position;
        set => throw new NotSupportedException();
    }

    public override int Read(byte[] buffer, int offset, int count) =>
        ReadAsync(buffer, offset, count, CancellationToken.None).GetAwaiter().GetResult();

    public override async Task<int> ReadAsync(byte[] destination, int offset, int count, CancellationToken cancellationToken)
    {
        // Loops rather than fetching once, because a chunk that is not the last may decode to zero
        // bytes; it stops as soon as bytes are buffered or the end is reached.
        while (bufferOffset == buffer.Length && !endOfFile)
        {
            await NextChunk(cancellationToken).ConfigureAwait(false);
        }

        // With 10 buffered bytes, bufferOffset 6 and count 8, this copies 4; the result is 0 only
        // at the end of the stream or when count is 0.
        var read = Math.Min(count, buffer.Length - bufferOffset);
        Array.Copy(buffer, bufferOffset, destination, offset, read);
        bufferOffset += read;
        position += read;
        return read;
    }

    private async Task NextChunk(CancellationToken cancellationToken)
    {
        var chunk = streamId is { } id
            ? await connection.InvokeProxy<TProxy, StreamChunk>((p, ct) => readChunk(p, id, ct), proxyTimeout, logger, cancellationToken).ConfigureAwait(false)
            : await connection.InvokeProxy(openStream, proxyTimeout, logger, cancellationToken).ConfigureAwait(false);

        streamId = chunk.Id;
        endOfFile = chunk.EndOfFile;
        // The end chunk's data is never decoded, and the empty buffer makes every later read
        // return 0 without another remote call.
        buffer = chunk.EndOfFile ? Array.Empty<byte>() : Convert.FromBase64String(chunk.EncodedData);
        bufferOffset = 0;
    }

    public override void Flush()
    {
    }

    public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();

    public override void SetLength(long value) => throw new NotSupportedException();

    public override void Write(byte[] buffer, int offset, int count) => throw new NotSupportedException();

    protected override void Dispose(bool disposing)
    {
        if (disposing && !disposed)
        {
            // Set before the connection is disposed, so a second Dispose call skips it.
            disposed = true;
            try
            {
                connection.DisposeAsync().AsTask().GetAwaiter().GetResult();
            }
            catch (Exception e)
            {
                // Failures are logged and swallowed, so disposing the stream never throws from
                // here.
                logger.Debug(e, "Error disposing the data source stream's connection");
            }
        }

        base.Dispose(disposing);
    }
}
