/*
 * Each string method encodes the text as UTF-8, hashes it with a new algorithm instance, and
 * formats the bytes with ToHex or ToBase32. The byte-array SHA512 overload skips the encoding
 * step. A null argument throws ArgumentNullException.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace Pelvazo.Text
{
    /// <summary>
    /// Hashes of texts (their UTF-8 bytes) and byte arrays. The plain forms give lower-case hexadecimal digits; the
    /// short forms give the same hash in lower-case Base32 (letters a-z and digits 2-7), fit for names and ids.
    /// </summary>
    public static class HashExtensions
    {
        /// <summary>
        /// MD5 gives 16 bytes, so the hex form is 32 characters and the short form is 26. SHA-512
        /// gives 64 bytes, so 128 hex characters or 103 Base32 characters.
        /// </summary>
        public static string MD5Hash(this string value) => ToHex(Hash(MD5.Create(), value));

        public static string MD5HashShort(this string value) => ToBase32(Hash(MD5.Create(), value));

        public static string SHA512Hash(this string value) => ToHex(Hash(SHA512.Create(), value));

        public static string SHA512Hash(this byte[] data)
        {
            if (data == null) throw new ArgumentNullException(nameof(data));
            using (var algorithm = SHA512.Create())
                return ToHex(algorithm.ComputeHash(data));
        }

        public static string SHA512HashShort(this string value) => ToBase32(Hash(SHA512.Create(), value));

        /// <summary>
        /// Takes the algorithm made by the caller and disposes it once the hash is computed.
        /// </summary>
        private static byte[] Hash(HashAlgorithm algorithm, string value)
        {
            if (value == null) throw new ArgumentNullException(nameof(value));
            using (algorithm)
                return algorithm.ComputeHash(Encoding.UTF8.GetBytes(value));
        }

        private static string ToHex(byte[] bytes)
        {
            // "x2" always writes two digits, so the byte 10 becomes "0a" and the length is exactly
            // twice the byte count.
            var builder = new StringBuilder(bytes.Length * 2);
            foreach (var b in bytes)
                builder.Append(b.ToString("x2"));
            return builder.ToString();
        }

        private const string Base32Digits = "abcdefghijklmnopqrstuvwxyz234567";

        private static string ToBase32(byte[] bytes)
        {
            // Capacity is the bit count divided by 5, rounded up: 16 bytes give (128 + 4) / 5 =
            // 26.
            var builder = new StringBuilder((bytes.Length * 8 + 4) / 5);
            int buffer = 0, bits = 0;
            foreach (var b in bytes)
            {
                // Only the lowest `bits` bits of buffer are still pending. Older bits that move
                // past the top of the int are never read again, because bits stays at 12 or below.
                buffer = (buffer << 8) | b;
                bits += 8;
                while (bits >= 5)
                {
                    // Takes the five highest pending bits. For the single byte 0xFF: buffer is 255
                    // and bits is 8, so (255 >> 3) & 31 = 31 gives '7', and 3 bits remain.
                    builder.Append(Base32Digits[(buffer >> (bits - 5)) & 31]);
                    bits -= 5;
                }
            }
            // The last partial group is filled with zero bits on the right, and no '=' padding is
            // added. In the 0xFF example, the leftover bits 111 become 11100 = 28, which gives
            // '4', so the result is "74".
            if (bits > 0)
                builder.Append(Base32Digits[(buffer << (5 - bits)) & 31]);
            return builder.ToString();
        }
    }
}
