/*
 * Turns the generic TypeProperties of a source lookup into a single ValueColumnName field during
 * the R19 to R20 step. CanUpgrade limits it to the SSourceLookup type name.
 */
using System;
using System.Linq;
using GarmeFen.Core.Resources;
using ObmeDor.Core;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R20
{
    public class FromV2016P0R19SourceLookupUpgrader 
        :IJObjectUpgrader
    {
        public Version FromVersion
        {
            get
            {
                return LegacyModellerVersion.V2016P0R19;
            }
        }

        public Version ToVersion
        {
            get
            {
                return LegacyModellerVersion.V2016P0R20;
            }
        }

        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            JsonObject typeProps = json.ValueAs<JsonObject>("TypeProperties");
            // TypeProperties is dropped even when its property list turns out empty. In that case
            // no ValueColumnName is written.
            json.Remove("TypeProperties");

            JsonArray properties = typeProps.ValueAs<JsonObject>("Properties").ValueAs<JsonArray>("$values");
            if (properties.Any())
            {
                // Only the first property counts. Its Value becomes a string, or null when that
                // entry has no Value.
                json["ValueColumnName"] = properties.Values<JsonObject>().ElementAt(0)["Value"]?.ToString();
            }
        }

        public bool CanUpgrade(string qualifiedClassName)
        {
            return qualifiedClassName == "ObmeDor.SerializationModel.SSourceLookup, ObmeDor.SerializationModel";
        }

        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            throw new NotImplementedException();
        }
    }
}
