/*
 * Upgrades profile settings objects from V2019P1 to V2020P1 by setting ProfileAdditionalSources to
 * true. It matches only the SProfileSettings class name, so this step leaves other objects
 * unchanged.
 */
using System;
using GarmeFen.Core.Resources;
using Pelvazo.Serialization;
using ObmeDor.UI.Resources.TypeInfo;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.DataSourceResource.V2020P1
{
    public class FromV2019P1AddProfileAdditionalSourcesSetting : IJObjectUpgrader, IJObjectUpgradeTransform
    {
        public Version FromVersion
            => DataSourceResourceVersion.V2019P1;

        public Version ToVersion
            => DataSourceResourceVersion.V2020P1;

        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            // Sets true unconditionally, overwriting any value that is already present.
            json["ProfileAdditionalSources"] = true;
        }

        public bool CanUpgrade(string qualifiedClassName)
        {
            return qualifiedClassName == "ObmeDor.SerializationModel.SProfileSettings, ObmeDor.SerializationModel";
        }

        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger) => throw new global::System.NotImplementedException();
    }
}
