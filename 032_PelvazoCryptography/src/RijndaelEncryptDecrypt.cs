/*
 * Password-based string encryption as extension methods. A random salt feeds key derivation, the
 * derived IV and key drive Rijndael, and the output is Base64 of the salt followed by the
 * ciphertext. Decrypt reads that layout back and rebuilds the same IV and key from the stored
 * salt, and TryDecrypt turns its failures into false.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Pelvazo.Cryptography
{
    public static class RijndaelEncryptDecrypt
    {
        public static string Encrypt(this string data, string password)
        {
            // Only null is rejected; an empty string still encrypts, giving the salt plus one
            // block of padding.
            if (data == null)
                throw new ArgumentException("No data given");
            if (string.IsNullOrEmpty(password))
                throw new ArgumentException("No password given");

            // PKCS#5  salt length MUST be at least 8 bytes
            // http://www.rsa.com/rsalabs/node.asp?id=2127#3
            using (var keyDerivation = new Rfc2898DeriveBytes(password, 8))
            {
                using (var rm = Rijndael.Create())
                {
                    // The IV is drawn before the key from the same derivation stream, and Decrypt
                    // draws them in the same order; with Rijndael's default 128-bit block and
                    // 256-bit key, that is 16 IV bytes and then 32 key bytes.
                    rm.IV = keyDerivation.GetBytes(rm.BlockSize / 8);
                    rm.Key = keyDerivation.GetBytes(rm.KeySize / 8);

                    var inBuffer = Encoding.Unicode.GetBytes(data);

                    using (var dataStream = new MemoryStream())
                    using (var cryptoStream = new CryptoStream(dataStream, rm.CreateEncryptor(), CryptoStreamMode.Write))
                    {
                        // The salt is written to the underlying stream before any ciphertext, so
                        // it is stored unencrypted as the first 8 bytes. For example, "hi" is 4
                        // UTF-16 bytes, which are padded to one 16-byte block, giving 24 bytes in
                        // all, or 32 Base64 characters.
                        dataStream.Write(keyDerivation.Salt, 0, keyDerivation.Salt.Length);
                        cryptoStream.Write(inBuffer, 0, inBuffer.Length);
                        // Closing the stream flushes the final padded block, so ToArray must come
                        // after this call or that block is missing.
                        cryptoStream.Close();
                        return Convert.ToBase64String(dataStream.ToArray());
                    }
                }
            }
        }

        public static bool TryDecrypt(this string data, string password, out string decrypted)
        {
            if (string.IsNullOrEmpty(data))
                throw new ArgumentException("No data given");
            if (string.IsNullOrEmpty(password))
                throw new ArgumentException("No password given");
            // Empty data or an empty password still throw because those checks sit outside the
            // try; any failure inside it, such as bad Base64 or a padding error, returns false.
            try
            {
                decrypted = Decrypt(data, password);
                return true;
            }
            catch (Exception)
            {
                decrypted = null;
                return false;
            }
        }

        public static string Decrypt(this string data, string password)
        {
            if (string.IsNullOrEmpty(data))
                throw new ArgumentException("No data given");
            if (string.IsNullOrEmpty(password))
                throw new ArgumentException("No password given");

            var inBuffer = Convert.FromBase64String(data);

            if (inBuffer.Length < 8)
                throw new ArgumentException("Invalid input data");

            // Splits off the salt that Encrypt wrote in front; the ciphertext is everything from
            // offset 8 on.
            var salt = new byte[8];
            for (var i = 0; i < salt.Length; i++)
                salt[i] = inBuffer[i];

            using (var keyDerivation = new Rfc2898DeriveBytes(password, salt))
            {
                using (var rm = Rijndael.Create())
                {
                    rm.IV = keyDerivation.GetBytes(rm.BlockSize / 8);
                    rm.Key = keyDerivation.GetBytes(rm.KeySize / 8);

                    using (var dataStream = new MemoryStream())
                    using (var cryptoStream = new CryptoStream(dataStream, rm.CreateDecryptor(), CryptoStreamMode.Write))
                    {
                        cryptoStream.Write(inBuffer, 8, inBuffer.Length - 8);
                        cryptoStream.Close();
                        var outBuffer = dataStream.ToArray();
                        return Encoding.Unicode.GetString(outBuffer);
                    }
                }
            }
        }
    }
}
