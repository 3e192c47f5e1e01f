/*
 * Reduced Azure SQL connection settings, the shape SByoAzureSqlWarehouseServer keeps as
 * LastTestConnectionSettingsSummary.
 */
using Newtonsoft.Json;

using Pelvazo.Cryptography;

namespace ObmeDor.SerializationModel
{
    public class SAzureSqlConnectionSettingsSummary
    {
        public SAzureSqlAuthentication Authentication { get; set; }

        public string Server { get; set; }

        public string? UserName { get; set; }

        [JsonIgnore] public string? Password { get; set; }

        /// <summary>
        /// The JSON field Password holds the encrypted form, and the setter decrypts it into
        /// Password.
        /// </summary>
        [JsonProperty("Password")]
        public string? EncryptedPassword
        {
            get => Password.Encrypt(EncryptionSettingsProvider.KeyProvider);
            set => Password = value.Decrypt(EncryptionSettingsProvider.KeyProvider);
        }
    }
}
