/*
 * Supplies the V2017P1R03 rules to the base table upgrader: the RefreshSchemaSettings transform,
 * and a check that decides whether a row is kept.
 */
using System.Linq;
using GarmeFen.Core.Resources;
using Pelvazo.Serialization;

namespace ObmeDor.Warehouse.MsSqlServer.Upgraders.V2017P1R03;

public class FromV2017P1R02TableLoaderSummaryUpgrader : FromV2017P1R02TableUpgrader
{
    protected override IJObjectUpgradeTransform GetUpgradeTransform()
    {
        return new FromV2017P1R02FromDataSourceTableLoaderSettingSummaryUpgrader();
    }

    public override bool CanUpdateRow(JsonObject jsonObject)
    {
        // Every FromDataSourceTableLoaderSettingSummary object must already have
        // RefreshSchemaSettings.$values as an empty array, while other objects pass. A summary
        // with no RefreshSchemaSettings, or with any entry in it, returns false, and the base
        // class deletes the row.
        return jsonObject.AllJsonObjects().All(o =>
        {
            if ((o["$type"] as string) != "ObmeDor.SummaryModel.FromDataSourceTableLoaderSettingSummary, ObmeDor.SummaryModel")
            {
                return true;
            }

            var array = (o["RefreshSchemaSettings"] as JsonObject)?["$values"] as JsonArray;

            return array != null && array.Count == 0;
        });
    }
}
