/*
 * Moves a serialized SAttributeAnalytics object from V2026P2 to V2026P3 by renaming
 * LinkFormatColumns to LinkFormatAttributes, and moves it back by renaming the field the other
 * way.
 */
using System;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources.TypeInfo;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2026P3
{
    public class FromV2026P2RenameLinkFormatColumnsToAttributes : IJObjectUpgrader, IJObjectUpgradeTransform
    {
        public Version FromVersion => PipelineResourceVersion.V2026P2;
        public Version ToVersion => PipelineResourceVersion.V2026P3;

        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            // The value is copied to the new key before the old key is removed. An object without
            // the old key is left untouched, so a second run changes nothing.
            if (json.ContainsKey("LinkFormatColumns"))
            {
                json["LinkFormatAttributes"] = json["LinkFormatColumns"];
                json.Remove("LinkFormatColumns");
            }
        }

        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            if (json.ContainsKey("LinkFormatAttributes"))
            {
                json["LinkFormatColumns"] = json["LinkFormatAttributes"];
                json.Remove("LinkFormatAttributes");
            }
        }

        public bool CanUpgrade(string qualifiedClassName)
        {
            return qualifiedClassName == "ObmeDor.SerializationModel.SAttributeAnalytics, ObmeDor.SerializationModel";
        }
    }
}
