/*
 * Hashes passwords with PBKDF2 through Rfc2898DeriveBytes. Create draws a random salt of the
 * configured length and derives the configured number of bytes. Verify re-derives with the stored
 * salt and iteration count and compares the results byte for byte.
 */
namespace Pelvazo.Cryptography.Bouncy
{
    public class PasswordHasher:
        IPasswordHasher
    {
        private readonly int _saltSize;
        private readonly int _iterationsToHash;
        private readonly int _numBytes;

        public PasswordHasher(int saltLength, int iterations, int hashLength)
        {
            _saltSize = saltLength;
            _iterationsToHash = iterations;
            _numBytes = hashLength;
        }

        public HashInformation Create(string password)
        {
            using (var hasher = new System.Security.Cryptography.Rfc2898DeriveBytes(password, _saltSize, _iterationsToHash))
            {
                var hashBytes = hasher.GetBytes(_numBytes);

                // The iteration count is stored with the hash, so changing the constructor's value
                // later still lets existing hashes verify.
                return new HashInformation(hasher.Salt, hashBytes, _iterationsToHash);
            }
        }

        public bool Verify(string password, HashInformation info)
        {
            using (var hasher = new System.Security.Cryptography.Rfc2898DeriveBytes(password, info.Salt, info.IterationCount))
            {
                // The output length comes from the stored hash, not _numBytes, so a hash made with
                // a different hashLength still verifies.
                var hashBytes = hasher.GetBytes(info.Hash.Length);
                return Org.BouncyCastle.Utilities.Arrays.AreEqual(info.Hash, hashBytes);
            }
        }
    }
}
