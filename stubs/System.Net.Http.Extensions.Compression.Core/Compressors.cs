// Stand-in for System.Net.Http.Extensions.Compression.Core (not served), written from the callers: compressors named
// by their Content-Encoding, and HTTP content compressed by one of them.
using System.IO;
using System.IO.Compression;
using System.Net.Http.Extensions.Compression.Core.Interfaces;
using System.Net.Http.Headers;
using System.Threading.Tasks;

namespace System.Net.Http.Extensions.Compression.Core.Interfaces
{
    public interface ICompressor
    {
        /// <summary>The Content-Encoding token ("gzip", "deflate").</summary>
        string EncodingType { get; }
        Task<long> Compress(Stream source, Stream destination);
        Task Decompress(Stream source, Stream destination);
    }
}

namespace System.Net.Http.Extensions.Compression.Core.Compressors
{
    public abstract class BaseCompressor : ICompressor
    {
        public abstract string EncodingType { get; }
        public abstract Stream CreateCompressionStream(Stream output);
        public abstract Stream CreateDecompressionStream(Stream input);

        public virtual async Task<long> Compress(Stream source, Stream destination)
        {
            var counting = new MemoryStream();
            using (var compression = CreateCompressionStream(counting))
                await source.CopyToAsync(compression).ConfigureAwait(false);
            var compressed = counting.ToArray();
            await destination.WriteAsync(compressed, 0, compressed.Length).ConfigureAwait(false);
            return compressed.Length;
        }

        public virtual async Task Decompress(Stream source, Stream destination)
        {
            using (var decompression = CreateDecompressionStream(source))
                await decompression.CopyToAsync(destination).ConfigureAwait(false);
        }
    }

    public class GZipCompressor : BaseCompressor
    {
        public override string EncodingType => "gzip";
        public override Stream CreateCompressionStream(Stream output) => new GZipStream(output, CompressionMode.Compress, leaveOpen: true);
        public override Stream CreateDecompressionStream(Stream input) => new GZipStream(input, CompressionMode.Decompress, leaveOpen: true);
    }

    public class DeflateCompressor : BaseCompressor
    {
        public override string EncodingType => "deflate";
        public override Stream CreateCompressionStream(Stream output) => new DeflateStream(output, CompressionMode.Compress, leaveOpen: true);
        public override Stream CreateDecompressionStream(Stream input) => new DeflateStream(input, CompressionMode.Decompress, leaveOpen: true);
    }
}

namespace System.Net.Http.Extensions.Compression.Core.Models
{
    /// <summary>HTTP content compressed on the way out; the original's headers stay, plus Content-Encoding.</summary>
    public class CompressedContent : HttpContent
    {
        private readonly HttpContent _content;
        private readonly ICompressor _compressor;

        public CompressedContent(HttpContent content, ICompressor compressor)
        {
            _content = content ?? throw new ArgumentNullException(nameof(content));
            _compressor = compressor ?? throw new ArgumentNullException(nameof(compressor));
            foreach (var header in content.Headers)
                if (!string.Equals(header.Key, "Content-Length", StringComparison.OrdinalIgnoreCase))
                    Headers.TryAddWithoutValidation(header.Key, header.Value);
            Headers.ContentEncoding.Add(compressor.EncodingType);
        }

        protected override async Task SerializeToStreamAsync(Stream stream, TransportContext context)
        {
            using (var source = await _content.ReadAsStreamAsync().ConfigureAwait(false))
                await _compressor.Compress(source, stream).ConfigureAwait(false);
        }

        protected override bool TryComputeLength(out long length)
        {
            length = -1;
            return false;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) _content.Dispose();
            base.Dispose(disposing);
        }
    }
}
