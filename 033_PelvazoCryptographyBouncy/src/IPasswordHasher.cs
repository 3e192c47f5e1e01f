/*
 * Contract for creating a salted password hash and checking a password against it.
 */
namespace Pelvazo.Cryptography.Bouncy
{
    public interface IPasswordHasher
    {
        HashInformation Create(string password);

        bool Verify(string password, HashInformation info);
    }
}
