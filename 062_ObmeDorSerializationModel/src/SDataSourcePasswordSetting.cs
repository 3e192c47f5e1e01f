/*
 * Data-source setting holding a secret value, which appears in JSON only in encrypted form under
 * the name Value.
 */
using Newtonsoft.Json;

using Pelvazo.Cryptography;

namespace ObmeDor.SerializationModel
{
    public class SDataSourcePasswordSetting : ISDataSourceSetting
    {
        /// <summary>The stored type name (068's data-source upgraders match and write it).</summary>
        public const string ClassName = "ObmeDor.SerializationModel.SDataSourcePasswordSetting, ObmeDor.SerializationModel";

        public string Key { get; set; } = null!;

        [JsonIgnore] public string? Value { get; set; }

        /// <summary>
        /// Encrypts Value on every read and decrypts on every write via
        /// EncryptionSettingsProvider.KeyProvider, so serializing and deserializing round-trip the
        /// plain Value.
        /// </summary>
        [JsonProperty("Value")]
        public string? EncryptedValue
        {
            get => Value.Encrypt(EncryptionSettingsProvider.KeyProvider);
            set => Value = value.Decrypt(EncryptionSettingsProvider.KeyProvider);
        }
    }
}
