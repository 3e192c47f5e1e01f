/*
 * Turns a compressed batch from a data source process into a list of rows, each row being a list
 * of objects. An end-of-stream batch yields an empty list. Otherwise the compression type picks a
 * stream factory, which is wrapped in a plain converter and, for the transposed types, also in a
 * transposing one. The plain converter decompresses the bytes through that stream and deserializes
 * them with Hyperion. Nothing is cached between calls, so every batch builds its own converter,
 * streams and serializer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using Autofac.AttributeExtensions;
using Hyperion;
using LZ4;
using Pelvazo.Collections;
using Pelvazo.DataSourceProcess.Api.Dto;
using Buffer = System.Buffer;

namespace ObmeDor.UI.DataSource.RemoteDataSourceCommon.Dto.Converters
{
    [SingleInstance(As = new[] { typeof(ICompressedBatchOfRowsConverter)})]
    public class CompressedBatchOfRowsConverter : ICompressedBatchOfRowsConverter
    {
        public IReadOnlyList<IReadOnlyList<object>> FromSerializationModel(CompressedBatchOfRows batch)
        {
            // An end batch returns at once, without reading its CompressionType or CompressedData.
            if (batch.IsEnd)
            {
                IReadOnlyList<IReadOnlyList<object>> empty = new List<IReadOnlyList<object>>();
                return empty;
            }

            var converter = GetConverter(batch.CompressionType);
            return converter.FromSerializationModel(batch.CompressedData);
        }

        // Every compression type must appear both here and in GetStream, or it throws
        // ArgumentOutOfRangeException. The four transposed types share the stream factory of their
        // plain counterparts and only add the transposing wrapper.
        private static ICompressedBatchOfRowsConverterImpl GetConverter(BatchCompressionType compressionType)
        {
            switch (compressionType)
            {
                case BatchCompressionType.None:
                case BatchCompressionType.Zip:
                case BatchCompressionType.Deflate:
                case BatchCompressionType.Lz4:
                case BatchCompressionType.Lz4Optimal:
                    return new CompressedBatchOfRowsConverterImpl(GetStream(compressionType));
                case BatchCompressionType.ZipTransposed:
                case BatchCompressionType.DeflateTransposed:
                case BatchCompressionType.Lz4Transposed:
                case BatchCompressionType.Lz4OptimalTransposed:
                    return new TransposingCompressedBatchOfRowsConverterImpl(new CompressedBatchOfRowsConverterImpl(GetStream(compressionType)));
                default:
                    throw new ArgumentOutOfRangeException(nameof(compressionType), compressionType, null);
            }
        }

        private static Func<Stream, CompressionMode, Stream> GetStream(BatchCompressionType compressionType)
        {
            switch (compressionType)
            {
                case BatchCompressionType.None:
                    // With no compression the raw memory stream is read directly.
                    return (stream, mode) => stream;
                case BatchCompressionType.Zip:
                case BatchCompressionType.ZipTransposed:
                    return (stream, mode) => new GZipStream(stream, mode);
                case BatchCompressionType.Deflate:
                case BatchCompressionType.DeflateTransposed:
                    return (stream, mode) => new DeflateStream(stream, mode);
                case BatchCompressionType.Lz4:
                case BatchCompressionType.Lz4Transposed:
                    // LZ4 streams use a block size of 1024*1024 = 1,048,576 bytes. Only the flag
                    // differs between the normal and optimal variants.
                    return (stream, mode) => new LZ4Stream(stream, mode, LZ4StreamFlags.None, 1024*1024);
                case BatchCompressionType.Lz4Optimal:
                case BatchCompressionType.Lz4OptimalTransposed:
                    return (stream, mode) => new LZ4Stream(stream, mode, LZ4StreamFlags.HighCompression, 1024 * 1024);
                default:
                    throw new ArgumentOutOfRangeException(nameof(compressionType), compressionType, null);
            }
        }

        #region Nested type: CompressedBatchOfRowsConverterImpl

        // Decorator for the transposed types: it reads the batch through the inner converter and
        // returns the result passed through Transpose.
        class TransposingCompressedBatchOfRowsConverterImpl : ICompressedBatchOfRowsConverterImpl
        {
            public TransposingCompressedBatchOfRowsConverterImpl(ICompressedBatchOfRowsConverterImpl inner)
            {
                _inner = inner;
            }

            public IReadOnlyList<IReadOnlyList<object>> FromSerializationModel(byte[] data)
            {
                return _inner.FromSerializationModel(data).Transpose();
            }

            readonly ICompressedBatchOfRowsConverterImpl _inner;
        }

        class CompressedBatchOfRowsConverterImpl : ICompressedBatchOfRowsConverterImpl
        {
            public CompressedBatchOfRowsConverterImpl(Func<Stream, CompressionMode, Stream> compressorImpl)
            {
                _compressorImpl = compressorImpl;
            }

            /// <summary>
            /// The using blocks dispose the decompression stream and then the memory stream once
            /// deserialization ends. The variable named gZipStream holds whichever stream the
            /// factory returned, including the raw stream for None.
            /// </summary>
            public IReadOnlyList<IReadOnlyList<object>> FromSerializationModel(byte[] data)
            {
                using (var memoryCompressed = new MemoryStream(data))
                using (var gZipStream = _compressorImpl(memoryCompressed, CompressionMode.Decompress))
                {
                    // A new Hyperion Serializer is made for each batch. The payload must
                    // deserialize as IReadOnlyList<IReadOnlyList<object>>.
                    return new Serializer().Deserialize<IReadOnlyList<IReadOnlyList<object>>>(gZipStream);
                }
            }

            readonly Func<Stream, CompressionMode, Stream> _compressorImpl;
        }

        #endregion
        // Common shape of the plain and transposing converters: raw batch bytes in, rows out.
        interface ICompressedBatchOfRowsConverterImpl
        {
            IReadOnlyList<IReadOnlyList<object>> FromSerializationModel(byte[] data);
        }
    }
}
