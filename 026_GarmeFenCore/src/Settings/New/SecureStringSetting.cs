/*
 * Base for settings holding an EncryptedString. The store keeps only the encrypted text, and
 * reading wraps that text again with the shared key provider. Writes are flagged as secure through
 * IsSecureSetting.
 */
using Pelvazo.Cryptography;
using Pelvazo.FeatureSwitching;

namespace GarmeFen.Core.Settings.New
{
    public abstract class SecureStringSetting<TStore> : SettingBase<TStore, EncryptedString> where TStore : ISettingsStore
    {
        private static EncryptedString _defaultValue;

        protected SecureStringSetting(TStore store) : base(store) { }

        /// <summary>
        /// Built on first use and cached in a static field, which is shared by every setting with
        /// the same TStore.
        /// </summary>
        protected override EncryptedString DefaultValue => _defaultValue ?? (_defaultValue = new EncryptedString(EncryptionSettingsProvider.KeyProvider, string.Empty));

        protected override string Serialize(EncryptedString value) => value.EncryptedValue;

        protected override EncryptedString Deserialize(string serializedValue) => new EncryptedString(EncryptionSettingsProvider.KeyProvider, null) { EncryptedValue = serializedValue };

        public T Accept<T>(ISettingVisitor<TStore, T> visitor) => visitor.SecureString(this);

        public override bool IsSecureSetting => true;
    } 
}
