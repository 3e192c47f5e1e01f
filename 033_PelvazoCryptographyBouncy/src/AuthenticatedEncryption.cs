/*
 * Encrypts and decrypts byte arrays with AES in GCM mode under a 256-bit key, so tampered data is
 * rejected on decryption. Encrypt draws a fresh random nonce and writes it ahead of the
 * ciphertext, which carries the authentication tag at its end. Decrypt reads that nonce back from
 * the front and feeds the rest to a cipher built the same way by SetupGcmBlockCipher. A failed tag
 * check surfaces as FailedToAuthenticateEncryptedData.
 */
using System;
using System.IO;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Modes;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Security;

namespace Pelvazo.Cryptography.Bouncy
{
    public class AuthenticatedEncryption
    {
        public byte[] Encrypt(byte[] data, byte[] masterKey)
        {
            if (data == null)
                throw new ArgumentNullException(nameof(data));

            // The key must be exactly 32 bytes, since 32 * 8 equals KeyBitSize; a 16-byte key is
            // rejected here.
            if (masterKey.Length*8 != KeyBitSize)
                throw new ArgumentException($"Invalid {nameof(masterKey)} size, it must be {KeyBitSize} bits.");

            // A new nonce is drawn for every call, so encrypting the same data twice gives
            // different output.
            var nonce = CreateNonce();
            GcmBlockCipher cipher = SetupGcmBlockCipher(masterKey, nonce, forEncryption: true);

            // For encryption GetOutputSize counts the 16-byte tag, so 10 input bytes give a
            // 26-byte buffer.
            var encryptedBytes = new byte[cipher.GetOutputSize(data.Length)];
            int length = cipher.ProcessBytes(data, 0, data.Length, encryptedBytes, 0);
            // DoFinal writes the remaining ciphertext and appends the tag after the bytes
            // ProcessBytes produced.
            cipher.DoFinal(encryptedBytes, length);

            using var memoryStream = new MemoryStream();
            using (var binaryWriter = new BinaryWriter(memoryStream))
            {
                // BinaryWriter.Write(byte[]) writes raw bytes with no length prefix, so the output
                // is 16 nonce bytes then ciphertext plus tag; 10 input bytes give 42.
                binaryWriter.Write(nonce);
                binaryWriter.Write(encryptedBytes);
            }
            return memoryStream.ToArray();
        }
        /// <summary>
        /// One SecureRandom is shared by all instances and supplies every nonce.
        /// </summary>
        private static readonly SecureRandom Random = new SecureRandom();
        public const int NonceBitSize = 128;
        public const int MacBitSize = 128;
        public const int KeyBitSize = 256;

        public byte[] Decrypt(byte[] encryptedData, byte[] masterKey)
        {
            if (encryptedData == null)
                throw new ArgumentNullException(nameof(encryptedData));

            if (masterKey.Length*8 != KeyBitSize)
                throw new ArgumentException($"Invalid {nameof(masterKey)} size, it must be {KeyBitSize} bits.");

            using (var memoryStream = new MemoryStream(encryptedData))
            {
                using (var binaryReader = new BinaryReader(memoryStream))
                {
                    // The first 16 bytes are the nonce that Encrypt wrote in front.
                    var nonce = binaryReader.ReadBytes(NonceBitSize/8);

                    GcmBlockCipher cipher = SetupGcmBlockCipher(masterKey, nonce, forEncryption: false);

                    // Everything after the nonce is ciphertext plus tag; for a 42-byte input that
                    // is 26 bytes.
                    var encryptedBytes = binaryReader.ReadBytes(encryptedData.Length - nonce.Length);

                    // For decryption GetOutputSize subtracts the tag length, so 26 bytes leave
                    // room for 10 plaintext bytes.
                    var plainBytes = new byte[cipher.GetOutputSize(encryptedBytes.Length)];
                    try
                    {
                        int length = cipher.ProcessBytes(encryptedBytes, 0, encryptedBytes.Length, plainBytes, 0);
                        cipher.DoFinal(plainBytes, length);
                    }
                    catch (InvalidCipherTextException)
                    {
                        throw new FailedToAuthenticateEncryptedData();
                    }

                    return plainBytes;
                }
            }
        }

        private static byte[] CreateNonce()
        {
            var bytes = new byte[NonceBitSize / 8];
            Random.NextBytes(bytes, 0, bytes.Length);
            return bytes;
        }
        private static GcmBlockCipher SetupGcmBlockCipher(byte[] masterKey, byte[] nonce, bool forEncryption)
        {
            var cipher = new GcmBlockCipher(new AesEngine());
            // The tag length is MacBitSize (128 bits), and encryption and decryption must use the
            // same key, nonce and tag size.
            var parameters = new AeadParameters(new KeyParameter(masterKey), MacBitSize, nonce);
            cipher.Init(forEncryption, parameters);
            return cipher;
        }


    }
}
