/*
 * Upgrades a serialized model by one version step, adding reader credentials with a fixed username
 * and a newly generated password. Because the password is generated at upgrade time, each run
 * stores a different one.
 */
using System;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources.TypeInfo;
using Pelvazo.Cryptography;
using Pelvazo.Cryptography.Bouncy;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.ModelResource.V2019P2
{
    public class FromV2019P1AddTableauReaderCredentials : IJObjectUpgrader
    {
        public Version FromVersion => ModelResourceVersion.V2019P1;
        public Version ToVersion => ModelResourceVersion.V2019P2;

        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            var generator = new PasswordGenerator(null);
            // The generated password is encrypted with the key provider from
            // EncryptionSettingsProvider, and only its encrypted value is written into the JSON.
            var password = generator.GeneratePassword(20);
            var encryptedPassword = new EncryptedString(EncryptionSettingsProvider.KeyProvider, password).EncryptedValue;
            json["TableauReaderCredentials"] = new JsonObject
            {
                ["$type"] = "ObmeDor.SerializationModel.STableauReaderCredentials, ObmeDor.SerializationModel",
                ["Username"] = "TableauSqlUser",
                ["Password"] = encryptedPassword
            };
        }

        public bool CanUpgrade(string qualifiedClassName)
        {
            // Applies only to the serialized model class, the same target that the options
            // upgrader checks for.
            return qualifiedClassName == "ObmeDor.SerializationModel.SModel, ObmeDor.SerializationModel";
        }

        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            throw new NotImplementedException();
        }
    }
}
