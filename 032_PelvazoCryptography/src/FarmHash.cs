using System.Text;

namespace Pelvazo.Cryptography
{
    /// <summary>
    /// 64-bit hash of a string, for in-memory keys (030's member hashes, which are never stored:
    /// they are [NonSerialized] and rebuilt on use). Written from its callers, beside JenkinsHash:
    /// FNV-1a over the UTF-8 bytes with a 64-bit avalanche finalizer. It is not Google's FarmHash
    /// bit for bit, so its values must not be compared with hashes made elsewhere.
    /// </summary>
    public static class FarmHash
    {
        public static ulong Hash64(string value)
        {
            unchecked
            {
            ulong hash = 14695981039346656037UL;
            foreach (var b in Encoding.UTF8.GetBytes(value ?? string.Empty))
            {
                hash ^= b;
                hash *= 1099511628211UL;
            }
            hash ^= hash >> 33;
            hash *= 0xff51afd7ed558ccdUL;
            hash ^= hash >> 33;
            hash *= 0xc4ceb9fe1a85ec53UL;
            hash ^= hash >> 33;
            return hash;
            }
        }
    }
}
