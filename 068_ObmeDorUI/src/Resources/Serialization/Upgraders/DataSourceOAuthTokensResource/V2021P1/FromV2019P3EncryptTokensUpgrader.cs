/*
 * Upgrades an OAuth tokens object from V2019P3 to V2021P1 by replacing the plain AccessToken and
 * RefreshToken values with their encrypted form. Each token goes through ReplaceToken, which
 * leaves the property alone when it reads as null and otherwise stores the EncryptedValue produced
 * with the shared key provider. CanUpgrade matches SOAuthTokens, not the resource state class that
 * the other token steps target.
 */
using System;
using GarmeFen.Core.Resources;
using Pelvazo.Cryptography;
using ObmeDor.UI.Resources.TypeInfo;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.DataSourceOAuthTokensResource.V2021P1
{
    class FromV2019P3EncryptTokensUpgrader : IJObjectUpgrader, IJObjectUpgradeTransform
    {
        public Version FromVersion
            => OAuthTokensResourceVersion.V2019P3;

        public Version ToVersion
            => OAuthTokensResourceVersion.V2021P1;

        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            ReplaceToken(json, "AccessToken");
            ReplaceToken(json, "RefreshToken");
        }

        private static void ReplaceToken(JsonObject json, string token)
        {
            string value = json.SafeValueAs<string>(token);
            // A missing or null token is skipped, so no key is added for it.
            if (value == null)
                return;
            json.Remove(token);
            // Encrypts with the key provider from EncryptionSettingsProvider and stores only the
            // resulting EncryptedValue under the same property name.
            json[token] = new EncryptedString(EncryptionSettingsProvider.KeyProvider, value).EncryptedValue;
        }

        public bool CanUpgrade(string qualifiedClassName)
        {
            return qualifiedClassName ==
                   "ObmeDor.SerializationModel.SOAuthTokens, ObmeDor.SerializationModel";
        }

        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger) => throw new global::System.NotImplementedException();
    }
}
