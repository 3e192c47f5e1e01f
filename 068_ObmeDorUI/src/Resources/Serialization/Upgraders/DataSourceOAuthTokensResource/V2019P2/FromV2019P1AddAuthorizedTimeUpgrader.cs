/*
 * Upgrades a serialized OAuth tokens resource state from V2019P1 to V2019P2 by writing an
 * AuthorizedTime property set to the current UTC time from the injected clock. CanUpgrade applies
 * it only to objects whose qualified class name is exactly SOAuthTokensResourceState.
 */
using System;
using GarmeFen.Core.Resources;
using Pelvazo.Serialization;
using Pelvazo.Time;
using ObmeDor.UI.Resources.TypeInfo;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.DataSourceOAuthTokensResource.V2019P2
{
    public class FromV2019P1AddAuthorizedTimeUpgrader : IJObjectUpgrader, IJObjectUpgradeTransform
    {
        /// <summary>
        /// Supplies the value written into AuthorizedTime, so a fixed clock gives a predictable
        /// timestamp.
        /// </summary>
        private readonly IClock _clock;

        public FromV2019P1AddAuthorizedTimeUpgrader(IClock clock)
        {
            _clock = clock;
        }

        public Version FromVersion => OAuthTokensResourceVersion.V2019P1;

        public Version ToVersion => OAuthTokensResourceVersion.V2019P2;

        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            // Overwrites any AuthorizedTime already present, so the stored value is the upgrade
            // time, not the time of any earlier authorization.
            json["AuthorizedTime"] = _clock.UtcNow;
        }

        public bool CanUpgrade(string qualifiedClassName)
        {
            return qualifiedClassName ==
                   "ObmeDor.SerializationModel.SOAuthTokensResourceState, ObmeDor.SerializationModel";
        }

        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger) => throw new global::System.NotImplementedException();
    }
}
