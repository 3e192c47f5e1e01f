// Working replacement for lz4net's LZ4Stream (the members 048's HistoryTableSnapshotRowsCompressor calls): a stream that
// LZ4-compresses what is written to it, or decompresses what is read from it, over K4os.Compression.LZ4.
using System;
using System.IO;
using System.IO.Compression;
using K4os.Compression.LZ4;
using K4os.Compression.LZ4.Streams;

namespace LZ4
{
    [Flags]
    public enum LZ4StreamFlags
    {
        None = 0,
        InteractiveRead = 1,
        HighCompression = 2,
        IsolateInnerStream = 4,
    }

    public class LZ4Stream : Stream
    {
        private readonly Stream _stream;

        public LZ4Stream(Stream innerStream, CompressionMode compressionMode, LZ4StreamFlags compressionFlags = LZ4StreamFlags.None, int blockSize = 1024 * 1024)
        {
            var leaveOpen = (compressionFlags & LZ4StreamFlags.IsolateInnerStream) != 0;
            // This writes and reads the standard LZ4 frame format through K4os, whereas lz4net's
            // LZ4Stream uses its own chunk format, so neither can read the other's data; the
            // InteractiveRead flag is also ignored here.
            _stream = compressionMode == CompressionMode.Compress
                ? K4os.Compression.LZ4.Streams.LZ4Stream.Encode(innerStream, new LZ4EncoderSettings
                {
                    CompressionLevel = (compressionFlags & LZ4StreamFlags.HighCompression) != 0 ? LZ4Level.L09_HC : LZ4Level.L00_FAST,
                    BlockSize = blockSize,
                }, leaveOpen)
                : K4os.Compression.LZ4.Streams.LZ4Stream.Decode(innerStream, new LZ4DecoderSettings(), leaveOpen);
        }

        public override bool CanRead => _stream.CanRead;
        public override bool CanSeek => false;
        public override bool CanWrite => _stream.CanWrite;
        public override long Length => throw new NotSupportedException();
        public override long Position { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        public override void Flush() => _stream.Flush();
        public override int Read(byte[] buffer, int offset, int count) => _stream.Read(buffer, offset, count);
        public override void Write(byte[] buffer, int offset, int count) => _stream.Write(buffer, offset, count);
        public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();
        public override void SetLength(long value) => throw new NotSupportedException();

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                _stream.Dispose();
            base.Dispose(disposing);
        }
    }
}
