namespace Pelvazo.Cryptography
{
    /// <summary>
    /// The key provider that stored secrets (connection passwords, subscription keys) are encrypted
    /// with; the application sets it at start, before any of them is written or read.
    /// </summary>
    public static class EncryptionSettingsProvider
    {
        public static IKeyProvider KeyProvider { get; set; }
    }

    public static class KeyProviderEncryptDecrypt
    {
        /// <summary>
        /// Encrypts with the provider's password key (see <see cref="RijndaelEncryptDecrypt"/>); null stays null.
        /// </summary>
        public static string Encrypt(this string data, IKeyProvider keyProvider)
            => data == null ? null : data.Encrypt(keyProvider.PasswordKey);

        /// <summary>
        /// Reverses <see cref="Encrypt(string, IKeyProvider)"/>; null stays null. Empty or foreign
        /// input throws.
        /// </summary>
        public static string Decrypt(this string data, IKeyProvider keyProvider)
            => data == null ? null : data.Decrypt(keyProvider.PasswordKey);
    }
}
