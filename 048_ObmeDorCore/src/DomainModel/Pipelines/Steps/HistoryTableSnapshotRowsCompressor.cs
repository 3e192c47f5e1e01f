/*
 * Turns a list of rows into a compressed byte array with Hyperion and reads it back, with the mode
 * choosing a stream wrapper and whether data is stored by row or by column. Write and read must
 * use the same mode. Transposed modes store columns instead of rows, and reading transposes them
 * back to rows.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Autofac.AttributeExtensions;
using Hyperion;
using LZ4;
using Pelvazo.Collections;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps
{
    [SingleInstance]
    public class HistoryTableSnapshotRowsCompressor
    {
        public byte[] WriteCompressedRows(IEnumerable<IReadOnlyList<object>> rows, HistorySnapshotCompressionMode compressionMode)
        {
            switch (compressionMode)
            {
                case HistorySnapshotCompressionMode.None:
                case HistorySnapshotCompressionMode.Zip:
                case HistorySnapshotCompressionMode.Deflate:
                case HistorySnapshotCompressionMode.Lz4:
                case HistorySnapshotCompressionMode.Lz4Optimal:
                    // Rows are serialized in row order as they come, after being materialized into
                    // an array.
                    return Compress(rows.ToArray(), GetStream(compressionMode, CompressionMode.Compress));
                case HistorySnapshotCompressionMode.ZipTransposed:
                case HistorySnapshotCompressionMode.DeflateTransposed:
                case HistorySnapshotCompressionMode.Lz4Transposed:
                case HistorySnapshotCompressionMode.Lz4OptimalTransposed:
                    // Rows are turned into columns before serializing, so 2 rows of 3 values
                    // become 3 column arrays of 2 values each.
                    return Compress(PrimitiveTranspose(rows.ToArray()), GetStream(compressionMode, CompressionMode.Compress));
                default:
                    // A mode outside the known members throws here rather than writing unreadable
                    // data.
                    throw new ArgumentOutOfRangeException("compressionMode", compressionMode, null);
            }
        }

        public IReadOnlyList<IReadOnlyList<object>> ReadCompressedRows(byte[] data, HistorySnapshotCompressionMode compressionMode)
        {
            switch (compressionMode)
            {
                case HistorySnapshotCompressionMode.None:
                case HistorySnapshotCompressionMode.Zip:
                case HistorySnapshotCompressionMode.Deflate:
                case HistorySnapshotCompressionMode.Lz4:
                case HistorySnapshotCompressionMode.Lz4Optimal:
                    return Decompress(data, GetStream(compressionMode, CompressionMode.Decompress));
                case HistorySnapshotCompressionMode.ZipTransposed:
                case HistorySnapshotCompressionMode.DeflateTransposed:
                case HistorySnapshotCompressionMode.Lz4Transposed:
                case HistorySnapshotCompressionMode.Lz4OptimalTransposed:
                    // Undoes the write-side transpose, so callers get rows back in both layouts.
                    return Decompress(data, GetStream(compressionMode, CompressionMode.Decompress)).Transpose();
                default:
                    throw new ArgumentOutOfRangeException("compressionMode", compressionMode, null);
            }
        }

        private static Func<Stream, Stream> GetStream(HistorySnapshotCompressionMode compressionMode, CompressionMode streamCompressionMode)
        {
            switch (compressionMode)
            {
                case HistorySnapshotCompressionMode.None:
                    // With no compression the serializer writes straight into the target stream.
                    return (stream) => stream;
                case HistorySnapshotCompressionMode.Zip:
                case HistorySnapshotCompressionMode.ZipTransposed:
                    return (stream) => new GZipStream(stream, streamCompressionMode);
                case HistorySnapshotCompressionMode.Deflate:
                case HistorySnapshotCompressionMode.DeflateTransposed:
                    return (stream) => new DeflateStream(stream, streamCompressionMode);
                case HistorySnapshotCompressionMode.Lz4:
                case HistorySnapshotCompressionMode.Lz4Transposed:
                    // The last argument sets the LZ4 block size to 1 << 20, which is 1,048,576
                    // bytes. The Optimal modes use the same block size with the high compression
                    // flag.
                    return (stream) => new LZ4Stream(stream, streamCompressionMode, LZ4StreamFlags.None, 1 << 20);
                case HistorySnapshotCompressionMode.Lz4Optimal:
                case HistorySnapshotCompressionMode.Lz4OptimalTransposed:
                    return (stream) => new LZ4Stream(stream, streamCompressionMode, LZ4StreamFlags.HighCompression, 1 << 20);
                default:
                    throw new ArgumentOutOfRangeException("compressionMode", compressionMode, null);
            }
        }

        private static byte[] Compress(IReadOnlyList<IReadOnlyList<object>> rows, Func<Stream, Stream> getCompressor)
        {
            using (var outputStream = new MemoryStream())
            {
                // Disposing the compressor before ToArray flushes its final block into the memory
                // stream. MemoryStream.ToArray still works after the None mode has disposed that
                // same stream.
                using (Stream compressedStream = getCompressor(outputStream))
                {
                    new Serializer().Serialize(rows, compressedStream);
                }

                return outputStream.ToArray();
            }
        }

        private static IReadOnlyList<IReadOnlyList<object>> Decompress(byte[] data, Func<Stream, Stream> getDecompressor)
        {
            using (var dataStream = new MemoryStream(data))
            {
                using (Stream uncompressedStream = getDecompressor(dataStream))
                {
                    // The stored data must deserialize as a list of lists, matching what Compress
                    // wrote.
                    return new Serializer().Deserialize<IReadOnlyList<IReadOnlyList<object>>>(uncompressedStream);
                }
            }
        }

        private static IReadOnlyList<IReadOnlyList<object>> PrimitiveTranspose(IReadOnlyList<IReadOnlyList<object>> rows)
        {
            // Each column is copied into its own array so the serialized data holds plain arrays
            // rather than lazy sequences.
            return rows.Transpose().Select(column => column.ToArray()).ToArray();
        }
    }
}
