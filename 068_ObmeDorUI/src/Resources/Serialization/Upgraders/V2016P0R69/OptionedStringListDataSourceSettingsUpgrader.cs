/*
 * Rewrites chosen settings stored as plain string lists into lists of option-caption objects
 * inside a serialized JSON settings block. Upgrade reads the named property's "$values" array. For
 * each key the descriptor lists, UpgradeSetting swaps the matching setting for one whose value is
 * typed as a List of SSettingOptionCaption. The descriptor passed in is the only state, and it is
 * only read.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R69
{
    public class OptionedStringListDataSourceSettingsUpgrader
    {
        public OptionedStringListDataSourceSettingsUpgrader(IStringListSettingUpgradeDescriptor settingsProvider)
        {
            _settingsProvider = settingsProvider;
        }

        public void Upgrade(JsonObject json, string targetPropertyName)
        {
            var settings = json?.SafeValueAs<JsonObject>(targetPropertyName);
            // A null json, or no object under targetPropertyName, leaves everything unchanged.
            if(settings == null)
            {
                return;
            }

            var values = settings.ValueAs<JsonArray>("$values");
            _settingsProvider.SettingsToUpgrade.ForEach(k => UpgradeSetting(values, k));
        }
        private static void UpgradeSetting(JsonArray settings, string dataSourceSettingKey)
        {
            // Only the first setting whose Key matches is converted; any later duplicates keep the
            // old form.
            var discoveryPeriods = settings.Values<JsonObject>().FirstOrDefault(setting => setting["Key"]?.ToString() == dataSourceSettingKey);

            // A key that is not present in this block is skipped.
            if (discoveryPeriods == null)
            {
                return;
            }

            var newListSetting = (@"{
        ""Key"": """ + dataSourceSettingKey + @""",
        ""Value"": {
          ""$type"": ""System.Collections.Generic.List`1[[ObmeDor.SerializationModel.SSettingOptionCaption, ObmeDor.SerializationModel]], mscorlib"",
          ""$values"": []
        }
      }").ParseJsonObject();

            // Each old string becomes one caption object appended in order, e.g. ["A","B"] turns
            // into two entries with Caption and Value "A", then "B".
            discoveryPeriods.ValueAs<JsonObject>("Value").ValueAs<JsonArray>("$values").Values<string>()
                .Select(CreateSettingOptionCaption)
                .ForEach(((List<object>)newListSetting.ValueAs<JsonObject>("Value").ValueAs<JsonArray>("$values")).Add);

            // The old setting object is replaced by the new one within the same array.
            settings.Replace(discoveryPeriods, newListSetting);
        }

        private static JsonObject CreateSettingOptionCaption(string value)
        {
            var jsonObject = new JsonObject();

            jsonObject.Add("$type", "ObmeDor.SerializationModel.SSettingOptionCaption, ObmeDor.SerializationModel");
            jsonObject.Add("Caption", value);
            jsonObject.Add("Value", value);

            return jsonObject;
        }

        private readonly IStringListSettingUpgradeDescriptor _settingsProvider;
    }
}
