using System;
using System.Linq;
using System.Text;
using Xunit;

namespace Pelvazo.Cryptography.Bouncy.Tests
{
    public class BouncyTests
    {
        private static readonly byte[] Key = Enumerable.Range(1, 32).Select(i => (byte) i).ToArray();

        [Fact]
        public void AES_GCM_decrypts_what_it_encrypted_and_refuses_a_wrong_key_or_tampering()
        {
            var plain = Encoding.UTF8.GetBytes("licence payload");
            var encryption = new AuthenticatedEncryption();

            var encrypted = encryption.Encrypt(plain, Key);
            Assert.Equal(plain.Length + 16 + 16, encrypted.Length);
            Assert.Equal(plain, encryption.Decrypt(encrypted, Key));
            Assert.NotEqual(encrypted, encryption.Encrypt(plain, Key));

            var wrongKey = Enumerable.Reverse(Key).ToArray();
            Assert.Throws<FailedToAuthenticateEncryptedData>(() => encryption.Decrypt(encrypted, wrongKey));
            var tampered = (byte[]) encrypted.Clone();
            tampered[20] ^= 1;
            Assert.Throws<FailedToAuthenticateEncryptedData>(() => encryption.Decrypt(tampered, Key));
            Assert.Throws<ArgumentException>(() => encryption.Encrypt(plain, new byte[16]));
        }

        [Fact]
        public void A_password_hash_verifies_the_password_and_no_other()
        {
            var hasher = new PasswordHasher(saltLength: 32, hashLength: 20, iterations: 1000);

            var info = hasher.Create("correct horse");
            Assert.Equal(32, info.Salt.Length);
            Assert.Equal(20, info.Hash.Length);
            Assert.Equal(1000, info.IterationCount);
            Assert.True(hasher.Verify("correct horse", info));
            Assert.False(hasher.Verify("correct horse ", info));
            Assert.NotEqual(info.Hash, hasher.Create("correct horse").Hash);
            // The stored iteration count wins over the hasher's own.
            Assert.True(new PasswordHasher(16, 5, 20).Verify("correct horse", info));
        }
    }
}
