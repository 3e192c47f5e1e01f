/*
 * Re-encrypts every string setting of any data source type when moving from V2017P2R01 to
 * V2017P2R02. A setting whose decrypted value is null ends up holding an encrypted empty string.
 * The encrypter given to the constructor does both the decryption and the encryption.
 */
using System;
using Pelvazo.Collections;
using ObmeDor.UI.Resources.TypeInfo;
using Pelvazo.Serialization;
using ObmeDor.UI.Resources.Serialization.Upgraders.DataSourceResource.V2017P1R08;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.DataSourceResource.V2017P2R02
{
    public class FromV2017P2R01NullDataSourceSettingsUpgrader : IDataSourceSettingsAndSummaryUpgrader
    {
        private readonly IDataSourceSettingsUpgraderStringEncrypter esr;

        public FromV2017P2R01NullDataSourceSettingsUpgrader(IDataSourceSettingsUpgraderStringEncrypter stringEncrypter)
        {
            esr = stringEncrypter;
        }

        public Version FromVersion { get { return DataSourceResourceVersion.V2017P2R01; } }
        public Version ToVersion { get { return DataSourceResourceVersion.V2017P2R02; } }

        public void Upgrade(JsonArray settings)
        {
            // Only entries whose $type is the string setting class change; entries of any other
            // type keep their Value.
            settings.Values<JsonObject>().ForEach(setting =>
            {
                if (setting["$type"] as string == SerializationModel.SDataSourceStringSetting.ClassName)
                {
                    string encryptedValue = setting.ValueAs<string>("Value");
                    string clearText = esr.Decrypt(encryptedValue);
                    // For example, a value that decrypts to null is written back as the encryption
                    // of an empty string; a non-null value is decrypted and encrypted again.
                    setting["Value"] = esr.Encrypt(clearText ?? "");
                }

            });
        }

        public bool CanUpgrade(string dataSourceQualifiedClassName)
        {
            // Applies to every data source type, so every string setting goes through this step.
            return true;
        }
    }
}
