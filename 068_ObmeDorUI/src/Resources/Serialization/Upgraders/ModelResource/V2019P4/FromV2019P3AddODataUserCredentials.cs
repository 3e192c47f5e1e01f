/*
 * Upgrades a serialized SModel from V2019P3 to V2019P4 by giving it reporting credentials whose
 * password is freshly generated and encrypted. Each call makes a new password, so upgrading the
 * same file twice yields different credentials.
 */
using System;
using GarmeFen.Core.Resources;
using Pelvazo.Cryptography;
using Pelvazo.Cryptography.Bouncy;
using ObmeDor.UI.Resources.TypeInfo;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.ModelResource.V2019P4
{
    public class FromV2019P3AddODataUserCredentials : IJObjectUpgrader, IJObjectUpgradeTransform
    {
        public Version FromVersion => ModelResourceVersion.V2019P3;
        public Version ToVersion => ModelResourceVersion.V2019P4;

        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            var odataPassword = new PasswordGenerator().GeneratePasswordForSqlServer(32);
            // Only the ciphertext made with the key from EncryptionSettingsProvider is kept; the
            // plain password is never written to the JSON, so reading it back needs that same key.
            var passwordCipherText = new EncryptedString(EncryptionSettingsProvider.KeyProvider, odataPassword).EncryptedValue;

            // Replaces any existing ReportingUserCredentials with an SODataUserCredentials-tagged
            // object holding just the encrypted Password.
            json["ReportingUserCredentials"] = new JsonObject
            {
                [ElementLabel.Base.Tag] = ClassNameProvider.NonUiSerializationModel.SODataUserCredentials.JsonType,
                ["Password"] = passwordCipherText
            };
        }

        public bool CanUpgrade(string qualifiedClassName)
        {
            return qualifiedClassName == ClassNameProvider.NonUiSerializationModel.SModel.QualifiedType.QualifiedTypeName;
        }

        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            throw new NotImplementedException();
        }
    }
}
