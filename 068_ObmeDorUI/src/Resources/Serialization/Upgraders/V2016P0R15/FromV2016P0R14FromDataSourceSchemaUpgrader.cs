/*
 * Stamps a fixed `$type` onto the nested SourceSchema object of serialized from-data-source
 * loaders in the V2016P0R14 to V2016P0R15 step. CanUpgrade selects the table and query loader
 * classes, and Upgrade edits the JSON in place.
 */
using System;
using GarmeFen.Core.Resources;
using ObmeDor.Core;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R15
{
    public class FromV2016P0R14FromDataSourceSchemaUpgrader : IJObjectUpgrader, IJObjectUpgradeTransform
    {
        public Version FromVersion
        {
            get { return LegacyModellerVersion.V2016P0R14; }
        }

        public Version ToVersion
        {
            get { return LegacyModellerVersion.V2016P0R15; }
        }

        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            var sourceSchema = json.SafeValueAs<JsonObject>("SourceSchema");
            // The cast to object makes this a plain reference check that skips any `==` overload
            // on JsonObject; a loader with no SourceSchema is left exactly as it was.
            if ((object) sourceSchema == null)
            {
                return;
            }

            // Adds or replaces the `$type` entry on the nested object only, so the schema is read
            // back as SSourceSchema while the loader's own fields stay unchanged.
            sourceSchema["$type"] = "ObmeDor.SerializationModel.SSourceSchema, ObmeDor.SerializationModel";
        }

        public bool CanUpgrade(string qualifiedClassName)
        {
            return qualifiedClassName == "ObmeDor.SerializationModel.SFromDataSourceTableLoader, ObmeDor.SerializationModel"
                || qualifiedClassName == "ObmeDor.SerializationModel.SFromDataSourceQueryLoader, ObmeDor.SerializationModel";
        }

        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            throw new NotImplementedException();
        }
    }
}
