namespace Pelvazo.Cryptography
{
    /// <summary>
    /// Bob Jenkins' one-at-a-time hash: a hash of a string that stays the same between processes
    /// and runtimes (unlike string.GetHashCode).
    /// </summary>
    public static class JenkinsHash
    {
        public static uint GetHashCodeFromString(this string value)
        {
            uint hash = 0;
            if (value == null) return hash;
            unchecked
            {
                foreach (var c in value)
                {
                    hash += c;
                    hash += hash << 10;
                    hash ^= hash >> 6;
                }
                hash += hash << 3;
                hash ^= hash >> 11;
                hash += hash << 15;
            }
            return hash;
        }
    }
}
