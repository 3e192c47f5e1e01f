/*
 * Holds server connection settings, where Newtonsoft.Json skips the plain Password and writes it
 * encrypted under the JSON name Password.
 */
using Newtonsoft.Json;
using Pelvazo.Cryptography;

namespace ObmeDor.SerializationModel;

public class STableauServer
{
      public string Server { get; set; }
      public string Username { get; set; }

      [JsonIgnore]
      public string Password { get; set; }

      [JsonProperty(nameof(Password))]
      public string EncryptedPassword
      {
          get => Password.Encrypt(EncryptionSettingsProvider.KeyProvider);
          // Deserializing sets Password from the decrypted JSON text, so the rest of the code
          // reads Password and not this property.
          set => Password = value.Decrypt(EncryptionSettingsProvider.KeyProvider);
      }
      public string SiteName { get; set; }
}
