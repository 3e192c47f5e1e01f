/*
 * Exposes the database connection settings, either as a whole connection string or as separate
 * parts.
 */
using Pelvazo.Cryptography;
using Pelvazo.Security;

namespace GarmeFen.Core.Persistence
{
    public interface IDatabaseConfiguration
    {
        string DbConnectionString { get; }
        ConnectAsAccount Authentication { get; }
        string Server { get; }
        string UserName { get; }
        /// <summary>
        /// The password stays an EncryptedString here; this interface does no decryption.
        /// </summary>
        EncryptedString Password { get; }
        string Database { get; }
    }
}
