using Pelvazo.Cryptography;
using Pelvazo.JsonSerialization;
using Pelvazo.Text;

namespace GarmeFen.Core.Licensing
{
    /// <summary>
    /// Hashes must stay stable, because licence comparison relies on equal output for equal values.
    /// </summary>
    public static class EncryptedHashExtensions
    {
        /// <summary>
        /// Returns a short MD5 hash of a string which is
        /// created from a json serialization of the value. Whitespace is removed
        /// and the string is encrypted.
        /// </summary>
        public static string EncryptedHash(this object value)
        {
            // We want to use the PelvazoToOrderedCleanJson to ensure the order is maintained.

            // We remove all whitespace to ensure the license hashes created by previous
            // versions of the platform are maintained for comparison purposes,
            // regardless of the JSON serializer changes.
            return value.PelvazoToOrderedCleanJson()
                        .RemoveAllWhitespace()
                        .ToEncryptedString()
                        .MD5HashShort();
        }
    }
}
