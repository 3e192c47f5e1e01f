/*
 * Approves a JSON tree only if every object typed FromDataStagingQueryLoaderSettingSummary has
 * DataSourceSettings.$values as an empty array. Other objects always pass, so a tree with no such
 * object is approved.
 */
using System.Linq;
using Pelvazo.Serialization;

namespace ObmeDor.Warehouse.MsSqlServer.Upgraders.V2017P1R02;

public class FromV2017P1R01CanUpgradeJudge : IFromV2017P1R01CanUpgradeJudge
{
    public bool CanUpgrade(JsonObject json)
    {
        return json.AllJsonObjects().All(o =>
        {
            if ((o["$type"] as string) != "ObmeDor.SummaryModel.FromDataStagingQueryLoaderSettingSummary, ObmeDor.SummaryModel")
            {
                return true;
            }

            // A missing or non-object DataSourceSettings, or a $values that is not an array,
            // yields null and so false; an array with one or more entries also gives false.
            var array = (o["DataSourceSettings"] as JsonObject)?["$values"] as JsonArray;

            return array != null && array.Count == 0;
        });
    }
}
