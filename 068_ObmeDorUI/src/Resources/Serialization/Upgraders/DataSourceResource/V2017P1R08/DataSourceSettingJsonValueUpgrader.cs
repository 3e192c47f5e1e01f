/*
 * Converts one stored data source setting from its older JSON shape into a typed setting object,
 * with the target kind chosen by the setting's metadata. Upgrade switches on the metadata Type.
 * For string, character, int and string-list settings it also checks whether Options is non-null,
 * then calls one builder that returns a new JsonObject with a "$type" naming the target class, the
 * "Key" copied and the value reshaped. Optioned kinds and enums expect the old "Value" to be an
 * object holding "Caption" and "Value", and throw ArgumentException otherwise. Only plain string
 * values pass through the injected encrypter.
 */
using System;
using System.Linq;

using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.DataSourceResource.V2017P1R08
{
    /// <summary>
    /// DataSourceSettingsUpgrader.UpdateSettings builds an instance with its own encrypter. Apart
    /// from that encrypter the instance holds no state, so it can convert any number of settings.
    /// </summary>
    internal class DataSourceSettingJsonValueUpgrader
    {
        /// <summary>
        /// Only UpdateStringSetting reads this field, and every other builder is static.
        /// </summary>
        private IDataSourceSettingsUpgraderStringEncrypter _stringEncrypter;

        public DataSourceSettingJsonValueUpgrader(IDataSourceSettingsUpgraderStringEncrypter dataSourceSettingsUpgraderStringEncrypter)
        {
            _stringEncrypter = dataSourceSettingsUpgraderStringEncrypter;
        }

        public JsonObject Upgrade(JsonObject jsonSetting, UDataSourceSettingMetadata settingMetadata)
        {
            // Metadata of type Int with null Options goes to UpdateIntSetting and gives an
            // SDataSourceLongSetting. With Options set, it goes to UpdateOptionedIntSetting and
            // gives an SDataSourceOptionedLongSetting.
            switch (settingMetadata.Type)
            {
                case USettingType.String:
                    if (settingMetadata.Options != null) return UpdateOptionedStringSetting(jsonSetting);
                    return UpdateStringSetting(jsonSetting);

                case USettingType.Password:
                    return UpdatePasswordSetting(jsonSetting);

                case USettingType.Character:
                    if (settingMetadata.Options != null) return UpdateOptionedCharacterSetting(jsonSetting);
                    return UpdateCharacterSetting(jsonSetting);

                case USettingType.Bool:
                    return UpdateBoolSetting(jsonSetting);

                case USettingType.File:
                    return UpdateFileSetting(jsonSetting);

                case USettingType.Int:
                    if (settingMetadata.Options != null) return UpdateOptionedIntSetting(jsonSetting);
                    return UpdateIntSetting(jsonSetting);

                case USettingType.DateTime:
                    return UpdateDateTimeSetting(jsonSetting);

                case USettingType.Enum:
                    return UpdateEnumSetting(jsonSetting);

                case USettingType.StringList:
                    if (settingMetadata.Options != null) return UpdateOptionedStringList(jsonSetting);
                    return UpdateStringList(jsonSetting);
            }

            // A metadata type that no case covers throws, so no setting is silently dropped here.
            throw new ArgumentOutOfRangeException();
        }

        private static JsonObject UpdateOptionedStringList(JsonObject jsonSetting)
        {
            // The old list is an object that wraps its items in "$values". A missing wrapper or a
            // missing array both reach the throw through the null-conditional and null-coalescing
            // operators.
            var value = (jsonSetting["Value"] as JsonObject)?["$values"] as JsonArray ?? throw new ArgumentException();

            // Each old item becomes an SOptionedString through UpdateToOptionedString, and an item
            // that is not a JsonObject makes the Cast fail.
            return new JsonObject
            {
                ["$type"] = "ObmeDor.SerializationModel.SDataSourceOptionedStringListSetting, ObmeDor.SerializationModel",
                ["Key"] = jsonSetting["Key"] as string,
                ["Value"] = new JsonArray(value.Cast<JsonObject>().Select(UpdateToOptionedString))
            };
        }

        /// <summary>
        /// Caption and Value are copied with "as string", so a value that is not a string becomes
        /// null instead of throwing.
        /// </summary>
        private static JsonObject UpdateToOptionedString(JsonObject optionedStringJsonObject)
        {
            return new JsonObject
            {
                ["$type"] = "ObmeDor.SerializationModel.SOptionedString, ObmeDor.SerializationModel",
                ["Caption"] = optionedStringJsonObject["Caption"] as string,
                ["Value"] = optionedStringJsonObject["Value"] as string
            };
        }

        private static JsonObject UpdateStringList(JsonObject jsonSetting)
        {
            // Items of a plain list are cast straight to string, and an item of any other type
            // makes the cast throw.
            var value = (jsonSetting["Value"] as JsonObject)?["$values"] as JsonArray ?? throw new ArgumentException();

            return new JsonObject
            {
                ["$type"] = "ObmeDor.SerializationModel.SDataSourceStringListSetting, ObmeDor.SerializationModel",
                ["Key"] = jsonSetting["Key"] as string,
                ["Value"] = new JsonArray(value.Cast<string>())
            };
        }

        /// <summary>
        /// Enum settings are always read from a Caption/Value object, whether or not the metadata
        /// has Options.
        /// </summary>
        private static JsonObject UpdateEnumSetting(JsonObject jsonSetting)
        {
            var value = jsonSetting["Value"] as JsonObject ?? throw new ArgumentException();

            return new JsonObject
            {
                ["$type"] = "ObmeDor.SerializationModel.SDataSourceEnumSetting, ObmeDor.SerializationModel",
                ["Key"] = jsonSetting["Key"] as string,
                ["Caption"] = value["Caption"] as string,
                ["Value"] = value["Value"] as string
            };
        }

        /// <summary>
        /// The value is carried over as a string without any parsing, and a value that is not a
        /// string becomes null.
        /// </summary>
        private static JsonObject UpdateDateTimeSetting(JsonObject jsonSetting)
        {
            return new JsonObject
            {
                ["$type"] = "ObmeDor.SerializationModel.SDataSourceDateTimeSetting, ObmeDor.SerializationModel",
                ["Key"] = jsonSetting["Key"] as string,
                ["Value"] = jsonSetting["Value"] as string
            };
        }

        private static JsonObject UpdateOptionedIntSetting(JsonObject jsonSetting)
        {
            // "as long?" does not convert. A number stored as a boxed long, for example 42, stays
            // 42, but a number boxed as any other type becomes null.
            var value = jsonSetting["Value"] as JsonObject ?? throw new ArgumentException();

            return new JsonObject
            {
                ["$type"] = "ObmeDor.SerializationModel.SDataSourceOptionedLongSetting, ObmeDor.SerializationModel",
                ["Key"] = jsonSetting["Key"] as string,
                ["Caption"] = value["Caption"] as string,
                ["Value"] = value["Value"] as long?
            };
        }

        /// <summary>
        /// The same "as long?" rule applies here, so only a boxed long survives and anything else
        /// becomes null.
        /// </summary>
        private static JsonObject UpdateIntSetting(JsonObject jsonSetting)
        {
            return new JsonObject
            {
                ["$type"] = "ObmeDor.SerializationModel.SDataSourceLongSetting, ObmeDor.SerializationModel",
                ["Key"] = jsonSetting["Key"] as string,
                ["Value"] = jsonSetting["Value"] as long?
            };
        }

        private static JsonObject UpdateOptionedCharacterSetting(JsonObject jsonSetting)
        {
            var value = jsonSetting["Value"] as JsonObject ?? throw new ArgumentException();

            return new JsonObject
            {
                ["$type"] = "ObmeDor.SerializationModel.SDataSourceOptionedCharacterSetting, ObmeDor.SerializationModel",
                ["Key"] = jsonSetting["Key"] as string,
                ["Caption"] = value["Caption"] as string,
                ["Value"] = value["Value"] as string
            };
        }

        private static JsonObject UpdateFileSetting(JsonObject jsonSetting)
        {
            return new JsonObject
            {
                ["$type"] = "ObmeDor.SerializationModel.SDataSourceFileSetting, ObmeDor.SerializationModel",
                ["Key"] = jsonSetting["Key"] as string,
                ["Value"] = jsonSetting["Value"] as string
            };
        }

        /// <summary>
        /// A value that is not a boxed bool becomes null instead of false.
        /// </summary>
        private static JsonObject UpdateBoolSetting(JsonObject jsonSetting)
        {
            return new JsonObject
            {
                ["$type"] = "ObmeDor.SerializationModel.SDataSourceBooleanSetting, ObmeDor.SerializationModel",
                ["Key"] = jsonSetting["Key"] as string,
                ["Value"] = jsonSetting["Value"] as bool?
            };
        }

        private static JsonObject UpdateCharacterSetting(JsonObject jsonSetting)
        {
            return new JsonObject
            {
                ["$type"] = "ObmeDor.SerializationModel.SDataSourceCharacterSetting, ObmeDor.SerializationModel",
                ["Key"] = jsonSetting["Key"] as string,
                ["Value"] = jsonSetting["Value"] as string
            };
        }

        /// <summary>
        /// The password value is copied unchanged and does not pass through the encrypter.
        /// </summary>
        private static JsonObject UpdatePasswordSetting(JsonObject jsonSetting)
        {
            return new JsonObject
            {
                ["$type"] = "ObmeDor.SerializationModel.SDataSourcePasswordSetting, ObmeDor.SerializationModel",
                ["Key"] = jsonSetting["Key"] as string,
                ["Value"] = jsonSetting["Value"] as string
            };
        }

        /// <summary>
        /// This is the only instance builder, because it needs _stringEncrypter. A stored "abc" is
        /// replaced by the encrypter's output for "abc".
        /// </summary>
        private JsonObject UpdateStringSetting(JsonObject jsonSetting)
        {
            return new JsonObject
            {
                ["$type"] = "ObmeDor.SerializationModel.SDataSourceStringSetting, ObmeDor.SerializationModel",
                ["Key"] = jsonSetting["Key"] as string,
                ["Value"] = _stringEncrypter.Encrypt(jsonSetting["Value"] as string)
            };
        }

        /// <summary>
        /// Optioned string values are copied as they are, without the encryption applied to plain
        /// strings.
        /// </summary>
        private static JsonObject UpdateOptionedStringSetting(JsonObject jsonSetting)
        {
            var value = jsonSetting["Value"] as JsonObject ?? throw new ArgumentException();

            return new JsonObject
            {
                ["$type"] = "ObmeDor.SerializationModel.SDataSourceOptionedStringSetting, ObmeDor.SerializationModel",
                ["Key"] = jsonSetting["Key"] as string,
                ["Caption"] = value["Caption"] as string,
                ["Value"] = value["Value"] as string
            };
        }
    }
}
