/*
 * Serializable connection summary for an Analysis Services server whose password reaches JSON only
 * in encrypted form.
 */
using Newtonsoft.Json;

using Pelvazo.Cryptography;

namespace ObmeDor.SerializationModel
{
    public class SAnalysisServicesConnectionInfoSettingSummary
    {
        public string Server { get; set; }

        public SConnectAsAccount ConnectAsAccount { get; set; }

        public bool RunQueryAsCurrentUser { get; set; }

        public string? UserName { get; set; }

        [JsonIgnore] public string Password { get; set; }

        /// <summary>
        /// Newtonsoft writes this under the JSON name Password and skips the plain property. The
        /// getter encrypts and the setter decrypts, each using the key provider current at that
        /// moment.
        /// </summary>
        [JsonProperty("Password")]
        public string EncryptedPassword
        {
            get => Password.Encrypt(EncryptionSettingsProvider.KeyProvider);
            set => Password = value.Decrypt(EncryptionSettingsProvider.KeyProvider);
        }
    }
}
