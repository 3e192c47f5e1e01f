/*
 * Signs an XDocument by storing, in a root attribute, a Base64 HMAC-SHA512 of its serialized form
 * taken without that attribute. Verification removes the attribute from a copy, recomputes the
 * HMAC with the same provider key and compares the bytes. Both sides serialize with default
 * XmlWriterSettings, so the bytes they hash line up.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using Pelvazo.Serialization;
using Pelvazo.Text;

namespace Pelvazo.Cryptography
{
    public class XmlAuthenticator : IXmlAuthenticator
    {
        private IKeyProvider _keyProvider;
        private const string SignatureAttribute = "signature";

        public XmlAuthenticator(IKeyProvider keyProvider)
        {
            _keyProvider = keyProvider;
        }

        public void Sign(XDocument document)
        {
            document.Root.SetAttributeValue((XName)SignatureAttribute, null);
            var bytes = document.SerializeToBytes(new XmlWriterSettings());
            // The key string is turned into bytes with ASCII, where each non-ASCII character
            // becomes '?'.
            var encryptor = new HMACSHA512(Encoding.ASCII.GetBytes(_keyProvider.PasswordKey));
            var hash = Convert.ToBase64String(encryptor.ComputeHash(bytes));
            // Any earlier signature is removed before hashing, so the hash matches what
            // verification computes.
            document.Root.SetAttributeValue((XName)SignatureAttribute, hash);
        }

        public bool HasValidSignature(XDocument document)
        {
            // Working on a copy leaves the caller's document, including its signature, unchanged.
            var copy = new XDocument(document);
            var signature = copy.Root?.Attribute((XName)SignatureAttribute)?.Value;
            // An unsigned document returns false before the key provider is read; a signature that
            // is not valid Base64 throws FormatException on the next line instead.
            if (signature.IsNullOrEmpty())
            {
                return false;
            }
            var validSignature = Convert.FromBase64String(signature);
            copy.Root.SetAttributeValue((XName)SignatureAttribute, null);
            var bytes = copy.SerializeToBytes(new XmlWriterSettings());
            var encryptor = new HMACSHA512(Encoding.ASCII.GetBytes(_keyProvider.PasswordKey));
            var hash = encryptor.ComputeHash(bytes);
            // Compares every byte regardless of where the first difference lies.
            return FixedTimeEquals(hash, validSignature);
        }

        private static bool FixedTimeEquals(byte[] a, byte[] b)
        {
            // A length mismatch returns early. Otherwise, with a={1,2} and b={1,3}, diff goes 0
            // and then 0|1=1, so the result is false.
            if (a.Length != b.Length)
            {
                return false;
            }
            var diff = 0;
            for (var i = 0; i < a.Length; i++)
            {
                diff |= a[i] ^ b[i];
            }
            return diff == 0;
        }
    }
}
