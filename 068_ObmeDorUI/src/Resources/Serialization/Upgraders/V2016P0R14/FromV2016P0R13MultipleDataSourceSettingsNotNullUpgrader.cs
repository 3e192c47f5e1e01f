/*
 * For SDataSource objects in the V2016P0R13 to V2016P0R14 step, removes the
 * MultipleDataSourceSettings entry when its value is null and leaves any non-null value as it is.
 */
using System;
using GarmeFen.Core.Resources;
using ObmeDor.Core;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R14
{
    public class FromV2016P0R13MultipleDataSourceSettingsNotNullUpgrader : IJObjectUpgrader
    {
        public Version FromVersion { get { return LegacyModellerVersion.V2016P0R13; } }
        public Version ToVersion { get { return LegacyModellerVersion.V2016P0R14; } }

        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            // Remove runs whenever the indexer yields null, so an entry that is present but set to
            // null is dropped.
            if (json["MultipleDataSourceSettings"] is null)
                json.Remove("MultipleDataSourceSettings");
        }

        public bool CanUpgrade(string qualifiedClassName)
        {
            return qualifiedClassName == "ObmeDor.SerializationModel.SDataSource, ObmeDor.SerializationModel";
        }

        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger) => throw new NotImplementedException();
    }
}
