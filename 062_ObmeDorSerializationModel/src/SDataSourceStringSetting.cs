/*
 * String data-source setting that, like SDataSourcePasswordSetting, is written to JSON in
 * encrypted form.
 */
using Newtonsoft.Json;

using Pelvazo.Cryptography;

namespace ObmeDor.SerializationModel
{
    public class SDataSourceStringSetting : ISDataSourceSetting
    {
        /// <summary>The stored type name (068's data-source upgraders match and write it).</summary>
        public const string ClassName = "ObmeDor.SerializationModel.SDataSourceStringSetting, ObmeDor.SerializationModel";

        public string Key { get; set; } = null!;

        [JsonIgnore] public string? Value { get; set; }

        /// <summary>
        /// The JSON name Value maps to this wrapper while Newtonsoft ignores the plain Value. Only
        /// the output of Encrypt is therefore written, and reading decrypts it back.
        /// </summary>
        [JsonProperty("Value")]
        public string? EncryptedValue
        {
            get => Value.Encrypt(EncryptionSettingsProvider.KeyProvider);
            set => Value = value.Decrypt(EncryptionSettingsProvider.KeyProvider);
        }
    }
}
