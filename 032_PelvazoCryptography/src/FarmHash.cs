using System.Text;

namespace Pelvazo.Cryptography
{
    /// <summary>
    /// A 64-bit hash of a string that stays the same between processes and runtimes (unlike
    /// string.GetHashCode), as 030 keys cube members by it (MemberHash). Written from its callers:
    /// the string's UTF-8 bytes through FNV-1a (64-bit), then a final avalanche so that near-equal
    /// names spread over all bits; its values are this implementation's own.
    /// </summary>
    public static class FarmHash
    {
        public static ulong Hash64(string value)
        {
            const ulong offsetBasis = 14695981039346656037UL;
            const ulong prime = 1099511628211UL;
            ulong hash = offsetBasis;
            if (value == null) return hash;
            unchecked
            {
                foreach (var b in Encoding.UTF8.GetBytes(value))
                {
                    hash ^= b;
                    hash *= prime;
                }
                hash ^= hash >> 33;
                hash *= 0xff51afd7ed558ccdUL;
                hash ^= hash >> 33;
                hash *= 0xc4ceb9fe1a85ec53UL;
                hash ^= hash >> 33;
            }
            return hash;
        }
    }
}
