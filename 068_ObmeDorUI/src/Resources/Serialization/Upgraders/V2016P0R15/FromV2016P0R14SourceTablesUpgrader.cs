/*
 * For SDataSource objects in the V2016P0R14 to V2016P0R15 step, moves the SourceSchema object to
 * the key SourceTables and retags its $type as SSourceTables, keeping all its other fields.
 */
using System;
using GarmeFen.Core.Resources;
using ObmeDor.Core;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R15
{
    public class FromV2016P0R14SourceTablesUpgrader : IJObjectUpgrader
    {
        public Version FromVersion { get { return LegacyModellerVersion.V2016P0R14; } }
        public Version ToVersion { get { return LegacyModellerVersion.V2016P0R15; } }

        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            // The object is taken out first and then stored under its new key, so json ends with
            // SourceTables and no SourceSchema.
            var sourceTables = json.ValueAs<JsonObject>("SourceSchema");

            json.Remove("SourceSchema");

            sourceTables["$type"] = "ObmeDor.SerializationModel.SSourceTables, ObmeDor.SerializationModel";
            json["SourceTables"] = sourceTables;
        }

        public bool CanUpgrade(string qualifiedClassName)
        {
            return qualifiedClassName == "ObmeDor.SerializationModel.SDataSource, ObmeDor.SerializationModel";
        }

        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger) => throw new NotImplementedException();
    }
}
