/*
 * Turns a column's nested Name object into a localizable string built from that object's Database
 * entry, moving columns from V2019P3 to V2019P4. Any other entries inside the old Name object are
 * dropped. CanUpgrade matches only the column class name.
 */
using System;
using GarmeFen.Core.Resources;
using Pelvazo.Serialization;
using ObmeDor.UI.Resources.TypeInfo;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.CommonPipelineDefinitionResource.V2019P4
{
    public class FromV2019P3ConsolidateColumnNamesUpgrader : IJObjectUpgrader
    {
        private readonly StringToLocalizableStringUpgrader localizableStringUpgrader;
        
        public FromV2019P3ConsolidateColumnNamesUpgrader(StringToLocalizableStringUpgrader localizableStringUpgrader)
        {
            this.localizableStringUpgrader = localizableStringUpgrader;
        }

        public Version FromVersion  => CommonPipelineDefinitionResourceVersion.V2019P3;
        
        public Version ToVersion => CommonPipelineDefinitionResourceVersion.V2019P4;

        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            // Name must be a JSON object. For example, Name {Database: "CustomerId", ...} yields
            // columnName "CustomerId".
            var columnName = json.ValueAs<JsonObject>("Name").SafeValueAs<string>("Database");
            // Overwriting Name in place discards the original nested object along with every entry
            // other than Database.
            json["Name"] = localizableStringUpgrader.SLocalizableJsonFromValue(columnName);
        }

        public bool CanUpgrade(string qualifiedClassName)
        {
            return qualifiedClassName == "ObmeDor.SerializationModel.SCommonPipelineColumn, ObmeDor.SerializationModel";
        }

        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            throw new NotImplementedException();
        }
    }
}
