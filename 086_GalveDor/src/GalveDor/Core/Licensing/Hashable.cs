/*
 * Extension that recomputes an IHashable's Hash from its own ordered JSON serialization, with all
 * whitespace removed before hashing.
 */
namespace GalveDor.Core.Licensing
{
    using Pelvazo.JsonSerialization;
    using Pelvazo.Text;

    public static class Hashable
    {
        public static void UpdateEncryptedHash(this IHashable value)
        {
            // Cleared first so the previously stored hash cannot feed into the new one, which then
            // depends only on the object's other data.
            value.Hash = null;
            value.Hash = value.PelvazoToOrderedCleanJson().RemoveAllWhitespace().MD5HashShort();
        }
    }
}
