using System;
using System.Security.Cryptography;
using System.Text;
using Xunit;

namespace Pelvazo.Cryptography.Tests
{
    public class AesTests
    {
        [Fact]
        public void State_encrypted_with_the_application_key_decrypts_and_another_key_fails()
        {
            var plain = Encoding.UTF8.GetBytes("{\"RedirectUrl\":\"https://portal/oauth\",\"DataSourceId\":\"42\"}");

            EncryptDecrypt.SetAesKeyProvider(new BasicAesKeyProvider("application key", "application iv"));
            var encrypted = EncryptDecrypt.Encrypt(plain);
            Assert.NotEqual(plain, encrypted);
            Assert.Equal(plain, EncryptDecrypt.Decrypt(encrypted));

            EncryptDecrypt.SetAesKeyProvider(new BasicAesKeyProvider("another key", "application iv"));
            Assert.ThrowsAny<CryptographicException>(() => EncryptDecrypt.Decrypt(encrypted));
        }

        [Fact]
        public void Text_encrypted_with_a_password_decrypts_only_with_that_password()
        {
            var encrypted = "connection secret".Encrypt("p4ssw0rd");

            Assert.Equal("connection secret", encrypted.Decrypt("p4ssw0rd"));
            Assert.True(encrypted.TryDecrypt("p4ssw0rd", out var decrypted));
            Assert.Equal("connection secret", decrypted);
            // A wrong key's padding passes by chance about once in 256 tries, so only the text is checked.
            Assert.NotEqual("connection secret", encrypted.TryDecrypt("wrong", out decrypted) ? decrypted : null);
            // A fresh salt per call: the same text never encrypts the same way twice.
            Assert.NotEqual(encrypted, "connection secret".Encrypt("p4ssw0rd"));
        }
    }
}
