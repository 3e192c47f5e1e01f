/*
 * Moves a serialized SModel between V2025P2 and V2026P1 by adding or removing the
 * MeasuresHaveNamePriorityInTabular flag. Upgrade always sets it to false, overwriting any value.
 * Downgrade deletes it, so a V2025P2 model without the flag comes back unchanged after both steps.
 */
using System;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources.TypeInfo;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.ModelResource.V2026P1
{
    public class UpgradeFromV2025P2AddMeasuresHaveNamePriorityInTabular : IJObjectUpgrader, IJObjectUpgradeTransform
    {
        public Version FromVersion => ModelResourceVersion.V2025P2;
        public Version ToVersion => ModelResourceVersion.V2026P1;

        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            json["MeasuresHaveNamePriorityInTabular"] = false;
        }

        public bool CanUpgrade(string qualifiedClassName)
        {
            return qualifiedClassName == ClassNameProvider.NonUiSerializationModel.SModel.QualifiedType.QualifiedTypeName;
        }

        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            // The key check makes Downgrade do nothing on JSON that never had the flag.
            if (json.ContainsKey("MeasuresHaveNamePriorityInTabular"))
            {
                json.Remove("MeasuresHaveNamePriorityInTabular");
            }
        }
    }
}
