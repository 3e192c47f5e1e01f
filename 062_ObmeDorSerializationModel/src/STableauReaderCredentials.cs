/*
 * Serializes reader credentials with Newtonsoft.Json, writing the password only through
 * EncryptedPassword under the JSON name Password, using the shared key provider.
 */
using Newtonsoft.Json;
using Pelvazo.Cryptography;

namespace ObmeDor.SerializationModel;

public class STableauReaderCredentials
{
    public string Username { get; set; }

    [JsonIgnore]
    public string Password { get; set; }

    [JsonProperty(nameof(Password))]
    public string EncryptedPassword
    {
        get => Password.Encrypt(EncryptionSettingsProvider.KeyProvider);
        set => Password = value.Decrypt(EncryptionSettingsProvider.KeyProvider);
    }
}
