/*
 * Gives data entry loaders an empty Data list when moving from V2023P3 to V2023P4. The list is a
 * JSON object whose $type names a list of lists of SDataEntryCell and whose $values array starts
 * empty, so it holds zero rows.
 */
using System;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources.TypeInfo;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2023P4
{
    public class FromV2023P3DataEntryCellTypesUpgrader : IJObjectUpgrader
    {
        public Version FromVersion => PipelineResourceVersion.V2023P3;
        public Version ToVersion => PipelineResourceVersion.V2023P4;

        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            // Any Data value already present is replaced by the empty list.
            json["Data"] = new JsonObject
            {
                ["$type"] = "System.Collections.Generic.List`1[[System.Collections.Generic.List`1[[ObmeDor.SerializationModel.SDataEntryCell, ObmeDor.SerializationModel]], mscorlib]], mscorlib",
                ["$values"] = new JsonArray()
            };
        }

        public bool CanUpgrade(string qualifiedClassName)
        {
            return qualifiedClassName == "ObmeDor.SerializationModel.SFromDataEntryLoader, ObmeDor.SerializationModel";
        }

        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            // nothing to delete
        }
    }
}
