/*
 * Turns a changed setting value from the client into the string stored for that setting's type,
 * using the visitor pattern: the setting's own type chooses the method called. Every type passes
 * the raw string through unchanged except secure strings, which are encrypted with the key from
 * EncryptionSettingsProvider and stored as encrypted text. No parsing or validation of numbers,
 * booleans, time spans or JSON happens here.
 */
using System;
using GarmeFen.Core.Settings.New;
using Pelvazo.Cryptography;

namespace GarmeFen.Portal.Controllers
{
    public class SerializeChangedSettingValueVisitor<TStore> : ISettingVisitor<TStore, string> where TStore : ISettingsStore
    {
        /// <summary>
        /// The raw text as received, so one visitor instance serves one value.
        /// </summary>
        private readonly string _changedValue;

        public SerializeChangedSettingValueVisitor(string changedValue)
        {
            _changedValue = changedValue;
        }

        public string String(StringSetting<TStore> setting)
        {
            return _changedValue;
        }

        public string StringList(StringListSetting<TStore> setting)
        {
            return _changedValue;
        }

        public string SecureString(SecureStringSetting<TStore> setting)
        {
            // The setting argument is not used, and encryption relies only on the shared key
            // provider.
            var encryptedString = new EncryptedString(EncryptionSettingsProvider.KeyProvider, _changedValue);
            return encryptedString.EncryptedValue;
        }

        public string Integer(IntegerSetting<TStore> setting)
        {
            return _changedValue;
        }

        public string Boolean(BooleanSetting<TStore> setting)
        {
            return _changedValue;
        }

        public string UnsignedInteger(UnsignedIntegerSetting<TStore> setting)
        {
            return _changedValue;
        }

        public string Enum<TEnum>(EnumSetting<TStore, TEnum> enumSetting) where TEnum : struct
        {
            return _changedValue;
        }

        public string TimeSpan(TimeSpanSetting<TStore> setting)
        {
            return _changedValue;
        }

        public string Json<TJson>(JsonSetting<TStore, TJson> setting)
        {
            return _changedValue;
        }
    }
}
