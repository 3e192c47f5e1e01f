/*
 * Upgrades a serialized OAuth tokens resource state from V2021P2 to V2021P3 by rewriting its
 * "Tokens" member. The old object's "SINGLETON_TOKEN" entry becomes the only key/value pair of a
 * typed dictionary that carries a "$type" string and a "$values" array. CanUpgrade accepts just
 * one qualified class name, and downgrading always throws.
 */
using System;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources.TypeInfo;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.DataSourceOAuthTokensResource.V2021P3;

internal class FromV2021P2FixMultiTokenProperty : IJObjectUpgrader, IJObjectUpgradeTransform
{
    public Version FromVersion => OAuthTokensResourceVersion.V2021P2;
    public Version ToVersion => OAuthTokensResourceVersion.V2021P3;
    public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
    {
        var oldTokens = json.ValueAs<JsonObject>("Tokens");
        // Only the "SINGLETON_TOKEN" member is copied, and it is always stored under that same key
        // in the new dictionary.
        var singletonTokenValue = new JsonObject { { "Key", "SINGLETON_TOKEN" }, { "Value", oldTokens.ValueAs<JsonObject>("SINGLETON_TOKEN") } };
        json["Tokens"] = new JsonObject
        {
            { "$type", "System.Collections.Generic.Dictionary`2[[System.String, mscorlib],[ObmeDor.SerializationModel.SUserAuthorizedTokens, ObmeDor.SerializationModel]], mscorlib" },
            { "$values", new JsonArray(new[] { singletonTokenValue }) }
        };
    }
    public bool CanUpgrade(string qualifiedClassName) => qualifiedClassName == "ObmeDor.SerializationModel.SOAuthTokensResourceState, ObmeDor.SerializationModel";
    /// <summary>
    /// Every call throws NotSupportedException, so the version change is one-way.
    /// </summary>
    public void Downgrade(JsonObject json, IUpgradeMessageLogger logger) => throw new NotSupportedException("Downgrading OAuth tokens resources is not supported.");
}
