using System;
using System.Security.Cryptography;
using System.Text;

namespace Pelvazo.Cryptography
{
    /// <summary>
    /// Supplies one shared AES-256 (CBC, PKCS7) instance whose key and IV are derived from the given texts: the key is
    /// the SHA-256 of the key text, the IV the first 16 bytes of the SHA-256 of the IV text, so any non-empty text
    /// gives a valid key.
    /// </summary>
    public class BasicAesKeyProvider : IAesKeyProvider
    {
        public BasicAesKeyProvider(string key, string iv)
        {
            if (string.IsNullOrEmpty(key)) throw new ArgumentException("No AES key given", nameof(key));
            if (string.IsNullOrEmpty(iv)) throw new ArgumentException("No AES IV given", nameof(iv));

            var aes = new AesManaged { KeySize = 256, Mode = CipherMode.CBC, Padding = PaddingMode.PKCS7 };
            using (var sha256 = SHA256.Create())
            {
                aes.Key = sha256.ComputeHash(Encoding.UTF8.GetBytes(key));
                var ivHash = sha256.ComputeHash(Encoding.UTF8.GetBytes(iv));
                var ivBytes = new byte[aes.BlockSize / 8];
                Array.Copy(ivHash, ivBytes, ivBytes.Length);
                aes.IV = ivBytes;
            }
            Key = aes;
        }

        public AesManaged Key { get; }
    }
}
