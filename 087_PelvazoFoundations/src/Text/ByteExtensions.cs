/*
 * GZip-compresses and decompresses byte arrays entirely in memory. Unzip turns Zip's output, or
 * any other GZip stream, back into the original bytes, and both methods throw
 * ArgumentNullException on null.
 */
using System;
using System.IO;
using System.IO.Compression;

namespace Pelvazo.Text
{
    public static class ByteExtensions
    {
        /// <summary>The bytes GZip-compressed.</summary>
        public static byte[] Zip(this byte[] data)
        {
            if (data == null) throw new ArgumentNullException(nameof(data));
            using (var output = new MemoryStream())
            {
                // leaveOpen keeps output alive after the GZipStream is disposed. Disposing it is
                // what writes the last block and the trailer, so ToArray must come after this
                // using ends, or the result would be cut short.
                using (var gzip = new GZipStream(output, CompressionLevel.Optimal, true))
                    gzip.Write(data, 0, data.Length);
                return output.ToArray();
            }
        }

        /// <summary>Reverses <see cref="Zip"/>.</summary>
        public static byte[] Unzip(this byte[] data)
        {
            if (data == null) throw new ArgumentNullException(nameof(data));
            using (var input = new MemoryStream(data))
            using (var gzip = new GZipStream(input, CompressionMode.Decompress))
            using (var output = new MemoryStream())
            {
                // Input that is not valid GZip data throws from the GZipStream while copying.
                gzip.CopyTo(output);
                return output.ToArray();
            }
        }
    }
}
