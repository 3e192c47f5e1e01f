using System;
using System.IO;
using System.IO.Compression;

namespace Pelvazo.Cryptography.Bouncy
{
    /// <summary>
    /// GZip compression of byte arrays, used before encrypting and after decrypting zipped payloads.
    /// </summary>
    public static class CompressionExtensions
    {
        public static byte[] Zip(this byte[] data)
        {
            if (data == null) throw new ArgumentNullException(nameof(data));
            using (var output = new MemoryStream())
            {
                using (var gzip = new GZipStream(output, CompressionMode.Compress))
                    gzip.Write(data, 0, data.Length);
                return output.ToArray();
            }
        }

        public static byte[] Unzip(this byte[] zipped)
        {
            if (zipped == null) throw new ArgumentNullException(nameof(zipped));
            using (var input = new MemoryStream(zipped))
            using (var gzip = new GZipStream(input, CompressionMode.Decompress))
            using (var output = new MemoryStream())
            {
                gzip.CopyTo(output);
                return output.ToArray();
            }
        }
    }
}
