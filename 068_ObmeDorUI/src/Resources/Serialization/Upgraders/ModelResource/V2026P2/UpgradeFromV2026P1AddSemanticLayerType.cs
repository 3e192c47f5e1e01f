/*
 * Converts between a serialized SModel's StorageEngine field and the SemanticLayerType field that
 * replaces it in V2026P2. Upgrade and Downgrade each read the old field, write the new one and
 * remove the old.
 */
using System;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources.TypeInfo;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.ModelResource.V2026P2
{
    public class UpgradeFromV2026P1AddSemanticLayerType : IJObjectUpgrader, IJObjectUpgradeTransform
    {
        public Version FromVersion => ModelResourceVersion.V2026P1;
        public Version ToVersion => ModelResourceVersion.V2026P2;

        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            // A missing or non-string value gives null, so only the exact string "Tabular" stays
            // Tabular; "Ssas" or anything else becomes "Multidimensional".
            var storageEngine = json["StorageEngine"] as string;
            json["SemanticLayerType"] = storageEngine == "Tabular" ? "Tabular" : "Multidimensional";
            json.Remove("StorageEngine");
        }

        public bool CanUpgrade(string qualifiedClassName)
        {
            return qualifiedClassName == ClassNameProvider.NonUiSerializationModel.SModel.QualifiedType.QualifiedTypeName;
        }

        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            // A missing SemanticLayerType counts as Multidimensional and maps back to "Ssas", and
            // any value other than "Multidimensional" becomes "Tabular". So "Ssas" and "Tabular"
            // survive an upgrade and downgrade, while any other original StorageEngine returns as
            // "Ssas".
            var semanticLayerType = json["SemanticLayerType"] as string ?? "Multidimensional";
            json.Remove("SemanticLayerType");
            json["StorageEngine"] = semanticLayerType == "Multidimensional" ? "Ssas" : "Tabular";
        }
    }
}
