/*
 * Serializable connection settings for an Azure Analysis Services server. They cover the timeout,
 * login, tenant and client id, login type, catalog, edition and query options. The password and
 * the client secret each pair a JSON-ignored plain property with a wrapper. The wrapper carries
 * the encrypted text in JSON under the plain property's name.
 */
using System;

using Newtonsoft.Json;

using Pelvazo.Cryptography;

namespace ObmeDor.SerializationModel
{
    public class SAzureAnalysisServicesConnectionInfo
    {
        public string Server { get; set; }

        public int Timeout { get; set; }

        public string? UserName { get; set; }

        [JsonIgnore] public string Password { get; set; }

        /// <summary>
        /// Encrypts on each read and decrypts on each write using
        /// EncryptionSettingsProvider.KeyProvider, so serialization round-trips through Password.
        /// </summary>
        [JsonProperty("Password")]
        public string EncryptedPassword
        {
            get => Password.Encrypt(EncryptionSettingsProvider.KeyProvider);
            set => Password = value.Decrypt(EncryptionSettingsProvider.KeyProvider);
        }

        public bool RunQueryAsCurrentUser { get; set; }

        public bool CacheQueryResults { get; set; }

        public string? DefaultCatalog { get; set; }

        public SServerEdition ServerEdition { get; set; }

        public bool ShowHiddenObjects { get; set; }

        public string? AzureAdTenant { get; set; }

        public string? AzureAdClientId { get; set; }

        [JsonIgnore] public string? AzureAdClientSecret { get; set; }

        /// <summary>
        /// Same pattern for the client secret, stored under the JSON name AzureAdClientSecret.
        /// </summary>
        [JsonProperty("AzureAdClientSecret")]
        public string? EncryptedAzureAdClientSecret
        {
            get => AzureAdClientSecret.Encrypt(EncryptionSettingsProvider.KeyProvider);
            set => AzureAdClientSecret = value.Decrypt(EncryptionSettingsProvider.KeyProvider);
        }

        public bool OverrideAppAuthentication { get; set; }

        public bool EnableEntraIdDirectoryAccess { get; set; }

        public SAzureLoginType LoginType { get; set; }

        public Guid? OAuthToken { get; set; }
    }
}
