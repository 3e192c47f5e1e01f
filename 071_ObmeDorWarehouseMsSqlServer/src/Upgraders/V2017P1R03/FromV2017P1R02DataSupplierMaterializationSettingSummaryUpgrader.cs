/*
 * Rewrites serialized JSON for objects whose qualified class name is
 * DataSupplierMaterializationSettingSummary. CanUpgrade matches that one exact name, Upgrade sets
 * DataSourceSettings to an empty typed list, and Downgrade always throws NotSupportedException.
 */
using System;
using GarmeFen.Core.Resources;
using Pelvazo.Serialization;

namespace ObmeDor.Warehouse.MsSqlServer.Upgraders.V2017P1R03
{
    public class FromV2017P1R02DataSupplierMaterializationSettingSummaryUpgrader : IJObjectUpgradeTransform
    {
        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            // This is an overwrite, not a merge, so any settings already in the JSON are
            // discarded.
            json["DataSourceSettings"] = new JsonObject
            {
                ["$type"] = "System.Collections.Generic.List`1[[ObmeDor.SerializationModel.ISDataSourceSetting, ObmeDor.SerializationModel]], mscorlib",
                ["$values"] = new JsonArray()
            };
        }
        
        public bool CanUpgrade(string qualifiedClassName)
        {
            return qualifiedClassName == "ObmeDor.SummaryModel.DataSupplierMaterializationSettingSummary, ObmeDor.SummaryModel";
        }

        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            throw new NotSupportedException();
        }
    }
}
