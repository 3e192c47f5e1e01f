/*
 * Extension methods that expose AuthenticatedEncryption on byte arrays and turn objects into
 * encrypted Base64 strings and back. An object is binary-serialized, optionally zipped, encrypted,
 * then Base64-encoded, and the matching From method reverses these steps in the opposite order.
 * The From methods return null on any failure, not an exception.
 */
using System;
using Pelvazo.Serialization;
using Pelvazo.Text;

namespace Pelvazo.Cryptography.Bouncy
{
    public static class AuthenticatedEncryptionExtensions
    {
        public static byte[] Encrypt(this byte[] data, byte[] masterKey)
        {
            if (data == null)
            {
                throw new ArgumentNullException(nameof(data));
            }
            if (masterKey == null)
            {
                throw new ArgumentNullException(nameof(masterKey));
            }

            // A new AuthenticatedEncryption is made per call; it keeps no state of its own, so
            // this is equivalent to reusing one.
            return new AuthenticatedEncryption().Encrypt(data, masterKey);
        }

        public static byte[] Decrypt(this byte[] data, byte[] masterKey)
        {
            if (data == null)
            {
                throw new ArgumentNullException(nameof(data));
            }
            if (masterKey == null)
            {
                throw new ArgumentNullException(nameof(masterKey));
            }

            return new AuthenticatedEncryption().Decrypt(data, masterKey);
        }

        public static string ToEncryptedString<T>(this T obj, byte[] masterKey)
            where T : class
        {
            if (obj == null) { throw new ArgumentNullException(nameof(obj) + " cannot be null"); }
            if (masterKey == null) { throw new ArgumentNullException(nameof(masterKey)); }

            var bytes = obj.BinarySerialize();
            // The result is Base64 of nonce, ciphertext and tag, ready to pass to
            // FromEncryptedString.
            return Convert.ToBase64String(bytes.Encrypt(masterKey));
        }
        public static T FromEncryptedString<T>(this string encryptedObj, byte[] masterKey)
            where T : class
        {
            if (encryptedObj.IsNullOrEmpty()) { throw new ArgumentException(nameof(encryptedObj) + " cannot be null or empty"); }
            if (masterKey == null) { throw new ArgumentNullException(nameof(masterKey)); }

            try
            {
                var encryptedBytes = Convert.FromBase64String(encryptedObj);
                var bytes = encryptedBytes.Decrypt(masterKey);
                return bytes.BinaryDeserialize<T>();
            }
            catch (Exception)
            {
                // Any failure returns null, whether bad Base64, a wrong key, a failed tag check or
                // a deserialization error, so callers cannot tell these apart.
                return null;
            }
        }

        public static string ToZippedEncryptedString<T>(this T obj, byte[] masterKey)
            where T : class
        {
            if (obj == null) { throw new ArgumentNullException(nameof(obj) + " cannot be null"); }
            if (masterKey == null) { throw new ArgumentNullException(nameof(masterKey)); }

            var bytes = obj.BinarySerialize();
            // Zipping happens before encryption, and FromZippedEncryptedString must unzip after
            // decrypting to match.
            var zippedBytes = bytes.Zip();
            return Convert.ToBase64String(zippedBytes.Encrypt(masterKey));
        }
        public static T FromZippedEncryptedString<T>(this string encryptedObj, byte[] masterKey)
            where T : class
        {
            if (encryptedObj.IsNullOrEmpty()) { throw new ArgumentException(nameof(encryptedObj) + " cannot be null or empty"); }
            if (masterKey == null) { throw new ArgumentNullException(nameof(masterKey)); }

            try
            {
                var bytes = Convert.FromBase64String(encryptedObj);
                var unencrypted = bytes.Decrypt(masterKey);
                // Unzip runs only on bytes that passed the tag check in Decrypt.
                var objBytes = unencrypted.Unzip();
                return objBytes.BinaryDeserialize<T>();
            }
            catch (Exception)
            {
                // As in FromEncryptedString, every failure becomes null.
                return null;
            }
        }
    }
}
