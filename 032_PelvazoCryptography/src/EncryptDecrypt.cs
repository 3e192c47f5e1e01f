using System;
using System.Security.Cryptography;

namespace Pelvazo.Cryptography
{
    /// <summary>
    /// Encrypts and decrypts byte arrays with the AES instance of the key provider the application sets at start.
    /// </summary>
    public static class EncryptDecrypt
    {
        private static IAesKeyProvider _aesKeyProvider;

        public static void SetAesKeyProvider(IAesKeyProvider aesKeyProvider)
            => _aesKeyProvider = aesKeyProvider ?? throw new ArgumentNullException(nameof(aesKeyProvider));

        public static byte[] Encrypt(byte[] data)
        {
            if (data == null) throw new ArgumentNullException(nameof(data));
            var aes = Aes();
            // The provider's instance is shared, so transforms are made under its lock.
            ICryptoTransform encryptor;
            lock (aes) encryptor = aes.CreateEncryptor();
            using (encryptor)
                return encryptor.TransformFinalBlock(data, 0, data.Length);
        }

        /// <summary>
        /// Throws CryptographicException when the data was not encrypted with the same key.
        /// </summary>
        public static byte[] Decrypt(byte[] data)
        {
            if (data == null) throw new ArgumentNullException(nameof(data));
            var aes = Aes();
            ICryptoTransform decryptor;
            lock (aes) decryptor = aes.CreateDecryptor();
            using (decryptor)
                return decryptor.TransformFinalBlock(data, 0, data.Length);
        }

        private static SymmetricAlgorithm Aes()
            => _aesKeyProvider?.Key ?? throw new InvalidOperationException("No AES key provider has been set");
    }
}
