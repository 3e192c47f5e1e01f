/*
 * Holds what IPasswordHasher.Create returns: the salt, the derived hash and the iteration count
 * that Verify needs to recompute it.
 */
namespace Pelvazo.Cryptography.Bouncy
{
    public class HashInformation
    {
        public HashInformation(byte[] salt, byte[] hash, int iterationCount)
        {
            Salt = salt;
            Hash = hash;
            IterationCount = iterationCount;
        }

        public byte[] Salt { get; }
        public byte[] Hash { get; }
        public int IterationCount { get; }
    }
}
