/*
 * Connection settings for an Azure SQL server: the authentication kind, server, optional login,
 * access token id and default database.
 */
using Newtonsoft.Json;

using Pelvazo.Cryptography;

namespace ObmeDor.SerializationModel
{
    public class SAzureSqlConnectionInfo
    {
        public SAzureSqlAuthentication Authentication { get; set; }

        public string Server { get; set; }

        public string? UserName { get; set; }

        [JsonIgnore] public string? Password { get; set; }

        /// <summary>
        /// JSON holds Password only as encrypted text, and deserialization decrypts it back into
        /// Password.
        /// </summary>
        [JsonProperty("Password")]
        public string? EncryptedPassword
        {
            get => Password.Encrypt(EncryptionSettingsProvider.KeyProvider);
            set => Password = value.Decrypt(EncryptionSettingsProvider.KeyProvider);
        }

        public string? AccessTokenId { get; set; }

        public string? DefaultDatabase { get; set; }
    }
}
