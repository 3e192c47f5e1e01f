/*
 * Converts an OAuth tokens resource state from V2021P1 to V2021P2, where one set of tokens becomes
 * a dictionary of token entries. Upgrade reads the four per-token properties from the root,
 * removes them, packs them into one entry object, and stores that entry under the fixed key
 * SINGLETON_TOKEN in a new Tokens object. The values must be read before they are removed, so the
 * order of the three blocks matters.
 */
using System;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources.TypeInfo;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.DataSourceOAuthTokensResource.V2021P2
{
    class FromV2021P1ConvertToMultiTokens : IJObjectUpgrader, IJObjectUpgradeTransform
    {
        public Version FromVersion
            => OAuthTokensResourceVersion.V2021P1;

        public Version ToVersion
            => OAuthTokensResourceVersion.V2021P2;

        public void Upgrade(Pelvazo.Serialization.JsonObject json, IUpgradeMessageLogger logger)
        {
            // pull out existing object properties
            var singleToken = json.ValueAs<Pelvazo.Serialization.JsonObject>("Tokens");
            var id = json["AuthenticationId"];
            var user = json["User"];
            var authorizedTime = json["AuthorizedTime"];

            // remove them from the json file
            json.Remove("Tokens");
            json.Remove("AuthenticationId");
            json.Remove("User");
            json.Remove("AuthorizedTime");

            // dictionary entry value, doesn't contain the key
            var objectAuthTokenState = new Pelvazo.Serialization.JsonObject
            {
                {"Tokens", singleToken},
                {"AuthenticationId", id},
                {"User", user},
                {"AuthorizedTime", authorizedTime}
            };

            // add singleton tokens node to the json
            json["Tokens"] = new Pelvazo.Serialization.JsonObject
            {
                {"SINGLETON_TOKEN", objectAuthTokenState}
            };
        }

        public bool CanUpgrade(string qualifiedClassName)
        {
            return qualifiedClassName ==
                   "ObmeDor.SerializationModel.SOAuthTokensResourceState, ObmeDor.SerializationModel";
        }

        public void Downgrade(Pelvazo.Serialization.JsonObject json, IUpgradeMessageLogger logger) => throw new global::System.NotImplementedException();
    }
}
