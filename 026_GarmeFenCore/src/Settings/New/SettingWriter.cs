using System.Collections.Generic;
using Pelvazo.Cryptography;

namespace GarmeFen.Core.Settings.New
{
    public static class SettingWriter
    {
        public static void Set<TStore, TValue>(this ISettingWriter writer, ISetting<TStore, TValue> setting, TValue value)
            where TStore : ISettingsStore
        {
            // Lets the setting turn its typed value into the stored form.
            setting.WriteTo(writer, value);
        }

        /// <summary>Stores a secure setting's plain text encrypted with the settings' key.</summary>
        public static void Set<TStore>(this ISettingWriter writer, SecureStringSetting<TStore> setting, string value)
            where TStore : ISettingsStore =>
            setting.WriteTo(writer, new EncryptedString(EncryptionSettingsProvider.KeyProvider, value));

        /// <summary>Stores a list setting's items joined by commas, as StringListSetting reads them.</summary>
        public static void SetList(this ISettingWriter writer, ISetting setting, IEnumerable<string> values) =>
            writer.Write(setting.Key, string.Join(",", values), setting.IsSecureSetting);

        /// <summary>Stores an enum setting's value given by the enum member's name.</summary>
        public static void SetEnum(this ISettingWriter writer, IEnumSetting setting, string value) =>
            setting.WriteTo(writer, value);

        /// <summary>Removes the setting's stored value, so it reads as its default again.</summary>
        public static void Clear(this ISettingWriter writer, ISetting setting) =>
            writer.Write(setting.Key, null, setting.IsSecureSetting);
    }
}
