/*
 * Copies the data source code from the nested MultipleDataSourceSettings object into a top-level
 * Code property when SDataSource JSON moves from V2016P0R23 to V2016P0R24; CanUpgrade limits it to
 * that one serialized class.
 */
using System;
using GarmeFen.Core.Resources;
using ObmeDor.Core;
using Pelvazo.Serialization;
using Pelvazo.Utilities;
using IUpgradeMessageLogger = GarmeFen.Core.Resources.IUpgradeMessageLogger;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R24
{
    public class FromV2016P0R23DataSourceCodeJsonUpgrader : IJObjectUpgrader, IJObjectUpgradeTransform
    {
        public Version FromVersion => LegacyModellerVersion.V2016P0R23;
        public Version ToVersion => LegacyModellerVersion.V2016P0R24;

        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            // A missing settings object or a missing Code value gives an empty string, so Code is
            // always present after Upgrade.
            json["Code"] = json.ValueAs<JsonObject>("MultipleDataSourceSettings")?.SafeValueAs<string>("Code") ?? string.Empty;
        }

        public bool CanUpgrade(string qualifiedClassName)
        {
            return qualifiedClassName == "ObmeDor.SerializationModel.SDataSource, ObmeDor.SerializationModel";
        }
        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            throw new NotImplementedException();
        }
    }
}
