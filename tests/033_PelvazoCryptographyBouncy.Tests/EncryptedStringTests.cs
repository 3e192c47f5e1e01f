/*
 * Round-trips an object through two pairs of string encryption extensions, plain and zipped, with
 * a 32-byte key. It checks that the wrong key or non-base64 text reads back as null, that an empty
 * string throws, and that zipping shrinks repetitive data.
 */
using System;
using System.Linq;
using Xunit;

namespace Pelvazo.Cryptography.Bouncy.Tests
{
    public class EncryptedStringTests
    {
        [Serializable]
        public class UsageData
        {
            public string Tenant { get; set; }
            public int[] Counts { get; set; }
        }

        /// <summary>
        /// These are two different 32-byte keys: Key holds the bytes 100 to 131 and OtherKey the
        /// bytes 0 to 31, so decrypting with OtherKey must give null.
        /// </summary>
        private static readonly byte[] Key = Enumerable.Range(100, 32).Select(i => (byte) i).ToArray();
        private static readonly byte[] OtherKey = Enumerable.Range(0, 32).Select(i => (byte) i).ToArray();

        [Fact]
        public void An_object_encrypted_to_a_string_reads_back_only_with_its_key()
        {
            var data = new UsageData { Tenant = "acme", Counts = Enumerable.Repeat(7, 500).ToArray() };

            foreach (var (encrypt, decrypt) in new (Func<UsageData, byte[], string>, Func<string, byte[], UsageData>)[]
                     {
                         ((o, k) => o.ToEncryptedString(k), (s, k) => s.FromEncryptedString<UsageData>(k)),
                         ((o, k) => o.ToZippedEncryptedString(k), (s, k) => s.FromZippedEncryptedString<UsageData>(k))
                     })
            {
                var encrypted = encrypt(data, Key);
                var back = decrypt(encrypted, Key);
                Assert.Equal("acme", back.Tenant);
                Assert.Equal(data.Counts, back.Counts);
                Assert.Null(decrypt(encrypted, OtherKey));
                Assert.Null(decrypt("not base64!", Key));
                Assert.Throws<ArgumentException>(() => decrypt("", Key));
            }

            // 500 copies of 7 compress well, so the zipped string must be shorter than a quarter
            // of the plain string's length.
            Assert.True(data.ToZippedEncryptedString(Key).Length < data.ToEncryptedString(Key).Length / 4);
        }
    }
}
