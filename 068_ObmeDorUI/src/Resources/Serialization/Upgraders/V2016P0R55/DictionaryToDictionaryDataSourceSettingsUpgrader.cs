/*
 * Rewrites chosen entries of a serialized settings dictionary so that each plain value becomes a
 * caption option object that holds the old value. Upgrade finds the dictionary's "$values" array
 * under the given property. For each key from the reader, it calls UpgradeSetting, which replaces
 * the matching array element in place.
 */
using System.Linq;
using Pelvazo.Collections;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R55
{
    public class DictionaryToDictionaryDataSourceSettingsUpgrader
    {
        private readonly IDictionaryDataSourceSettingsReader _dataSourceSettingsUpgrader;

        public DictionaryToDictionaryDataSourceSettingsUpgrader(IDictionaryDataSourceSettingsReader settingsProvider)
        {
            _dataSourceSettingsUpgrader = settingsProvider;
        }

        public void Upgrade(JsonObject json, string targetPropertyName)
        {
            var settingCollection = json?.SafeValueAs<JsonObject>(targetPropertyName);
            // If json is null or SafeValueAs yields null, the document stays unchanged, so callers
            // may pass summary objects that are absent.
            if (settingCollection == null) return;
            var settings = settingCollection.ValueAs<JsonArray>("$values");

            _dataSourceSettingsUpgrader.SettingsToUpgrade.ForEach(k => { UpgradeSetting(settings, k); });
        }

        private static void UpgradeSetting(JsonArray settings, string dataSourceSettingKey)
        {
            var setting = settings.Values<JsonObject>().FirstOrDefault(x => x["Key"]?.ToString() == dataSourceSettingKey);
            // A key that no element carries is skipped, and only the first element whose Key
            // matches is rewritten.
            if (setting == null) return;

            // Example: {"Key": "Lcid", "Value": 7} becomes {"Key": "Lcid", "Value": {"$type":
            // SSettingOptionCaption, "Caption": "", "Value": 7}}, with the old value added under
            // the inner Value.
            var upgradedValueJson = $@"{{
        ""Key"": ""{dataSourceSettingKey}"",
        ""Value"": {{
          ""$type"": ""ObmeDor.SerializationModel.SSettingOptionCaption, ObmeDor.SerializationModel"",
          ""Caption"": """"
        }}
      }}";

            var upgradedSetting = upgradedValueJson.ParseJsonObject();
            upgradedSetting.ValueAs<JsonObject>("Value").Add("Value", setting["Value"]);
            // The built object is serialized and parsed again, and that copy takes the old
            // element's place in the array.
            settings.Replace(setting, JsonObjectExtensions.ParseJsonObject(upgradedSetting.ToString()));
        }
    }
}
