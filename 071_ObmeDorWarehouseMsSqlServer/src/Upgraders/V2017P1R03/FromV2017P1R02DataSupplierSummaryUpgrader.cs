/*
 * Row-level upgrader that supplies the materialization-setting transform to the
 * FromV2017P1R02TableUpgrader base class. CanUpdateRow decides whether a row qualifies by
 * inspecting every JSON object nested in it.
 */
using System.Linq;
using Pelvazo.Serialization;

namespace ObmeDor.Warehouse.MsSqlServer.Upgraders.V2017P1R03
{
    public class FromV2017P1R02DataSupplierSummaryUpgrader : FromV2017P1R02TableUpgrader
    {
        protected override GarmeFen.Core.Resources.IJObjectUpgradeTransform GetUpgradeTransform()
        {
            return new FromV2017P1R02DataSupplierMaterializationSettingSummaryUpgrader();
        }

        public override bool CanUpdateRow(JsonObject jsonObject)
        {   
            var jsonObjects = jsonObject.AllJsonObjects();
            // All returns true when no nested object is a
            // DataSupplierMaterializationSettingSummary, so such rows always pass. For example, a
            // row holding only other types is accepted.
            return jsonObjects.All(
                o =>
                    {
                        var typeQualifiedClassName = o["$type"] as string;
                        if (typeQualifiedClassName != "ObmeDor.SummaryModel.DataSupplierMaterializationSettingSummary, ObmeDor.SummaryModel")
                            return true;
                        
                        // A missing DataSourceSettings object or $values array leaves values null,
                        // so the row is rejected. A non-empty list is rejected too, because the
                        // transform would discard its entries.
                        var values = (o["DataSourceSettings"] as JsonObject)?["$values"] as JsonArray;
                        return (values != null) && (values.Count==0);
                    }
            );
        }
    }
}
