/*
 * Sets DataSourceSettings on a JSON object to a new SDataSourceSettingCollection whose Settings
 * list is empty, overwriting whatever was there. CanUpgrade accepts only the exact qualified name
 * of FromDataStagingQueryLoaderSettingSummary, the same type FromV2017P1R01CanUpgradeJudge
 * inspects.
 */
using System;
using GarmeFen.Core.Resources;
using Pelvazo.Serialization;

namespace ObmeDor.Warehouse.MsSqlServer.Upgraders.V2017P1R02;

public class FromV2017P1R01UpgradeTransform : IFromV2017P1R01UpgradeTransform, IJObjectUpgradeTransform
{
    public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
    {
        // The judge reads the list at DataSourceSettings.$values; in the new shape the list sits
        // one level deeper, at DataSourceSettings.Settings.$values.
        json["DataSourceSettings"] = new JsonObject
        {
            ["$type"] = "ObmeDor.SerializationModel.SDataSourceSettingCollection, ObmeDor.SerializationModel",
            ["Settings"] = new JsonObject
            {
                ["$type"] = "System.Collections.Generic.List`1[[ObmeDor.SerializationModel.ISDataSourceSetting, ObmeDor.SerializationModel]], mscorlib",
                ["$values"] = new JsonArray()
            }
        };
    }

    /// <summary>
    /// Uses exact string equality, so any difference in namespace, assembly name or spacing returns
    /// false.
    /// </summary>
    public bool CanUpgrade(string qualifiedClassName)
    {
        return qualifiedClassName == "ObmeDor.SummaryModel.FromDataStagingQueryLoaderSettingSummary, ObmeDor.SummaryModel";
    }

    public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
    {
        throw new NotImplementedException();
    }
}
