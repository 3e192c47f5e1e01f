/*
 * Contract for the password string that XmlAuthenticator uses as its HMAC key.
 */
namespace Pelvazo.Cryptography
{
    public interface IKeyProvider
    {
        string PasswordKey { get; }
    }
}
