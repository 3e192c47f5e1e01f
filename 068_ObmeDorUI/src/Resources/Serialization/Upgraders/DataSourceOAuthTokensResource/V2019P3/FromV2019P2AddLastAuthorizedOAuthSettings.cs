/*
 * Moves an OAuth tokens resource state from V2019P2 to V2019P3 by wrapping the existing
 * LastAuthorizedSettings value in a new typed object. The wrapper holds a $type marker, a
 * LastAuthorizedVersion of 1.0 and the old settings under OAuthSettings, and it then replaces the
 * original property.
 */
using System;
using GarmeFen.Core.Resources;
using Pelvazo.Serialization;
using ObmeDor.UI.Resources.TypeInfo;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.DataSourceOAuthTokensResource.V2019P3
{
    public class FromV2019P2AddLastAuthorizedOAuthSettings : IJObjectUpgrader, IJObjectUpgradeTransform
    {
        public Version FromVersion => OAuthTokensResourceVersion.V2019P2;
        public Version ToVersion => OAuthTokensResourceVersion.V2019P3;

        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            // The old value is read here, before it is overwritten below, and becomes the
            // wrapper's OAuthSettings.
            var lastAuthorizedSettings = new JsonObject
            {
                ["$type"] = "ObmeDor.SerializationModel.SDataSourceLastAuthorizedOAuthSettings, ObmeDor.SerializationModel",
                ["LastAuthorizedVersion"] = "1.0",
                ["OAuthSettings"] = json["LastAuthorizedSettings"]
            };
            // Must run after the wrapper is built, because the wrapper's initializer reads this
            // same key.
            json["LastAuthorizedSettings"] = lastAuthorizedSettings;
        }

        public bool CanUpgrade(string qualifiedClassName)
        {
            return qualifiedClassName ==
                   "ObmeDor.SerializationModel.SOAuthTokensResourceState, ObmeDor.SerializationModel";
        }

        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger) => throw new global::System.NotImplementedException();
    }
}
