/*
 * Adds or overwrites RefreshSchemaSettings on a JSON object with a new
 * SDataSourceSettingCollection holding an empty Settings list. CanUpgrade accepts only the exact
 * qualified name of FromDataSourceTableLoaderSettingSummary.
 * FromV2017P1R02TableLoaderSummaryUpgrader supplies this transform to the base table upgrader,
 * which applies it only to rows it keeps.
 */
using System;
using GarmeFen.Core.Resources;
using Pelvazo.Serialization;

namespace ObmeDor.Warehouse.MsSqlServer.Upgraders.V2017P1R03;

public class FromV2017P1R02FromDataSourceTableLoaderSettingSummaryUpgrader : IJObjectUpgradeTransform
{
    public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
    {
        json["RefreshSchemaSettings"] = new JsonObject
        {
            ["$type"] = "ObmeDor.SerializationModel.SDataSourceSettingCollection, ObmeDor.SerializationModel",
            ["Settings"] = new JsonObject
            {
                ["$type"] = "System.Collections.Generic.List`1[[ObmeDor.SerializationModel.ISDataSourceSetting, ObmeDor.SerializationModel]], mscorlib",
                ["$values"] = new JsonArray(),
            },
        };
    }

    public bool CanUpgrade(string qualifiedClassName)
    {
        return qualifiedClassName == "ObmeDor.SummaryModel.FromDataSourceTableLoaderSettingSummary, ObmeDor.SummaryModel";
    }

    public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
    {
        throw new NotImplementedException();
    }

    /// <summary>
    /// Marks the step from V2017P1R02 to V2017P1R03, the same FromVersion that
    /// FromV2017P1R02LoaderDataSourceSettingsUpgrader reports.
    /// </summary>
    public Version FromVersion
    {
        get { return WarehouseVersion.V2017P1R02; }
    }

    public Version ToVersion
    {
        get { return WarehouseVersion.V2017P1R03; }
    }
}
