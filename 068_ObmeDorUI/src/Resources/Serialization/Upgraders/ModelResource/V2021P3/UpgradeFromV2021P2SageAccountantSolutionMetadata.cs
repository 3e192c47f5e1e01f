/*
 * Renames one solution metadata id in the model resource properties XML between V2021P2 and
 * V2021P3. The element's text changes only when it equals the old id exactly. Downgrade does
 * nothing, so the new id remains after a downgrade.
 */
namespace ObmeDor.UI.Resources.Serialization.Upgraders.ModelResource.V2021P3
{
    using System;
    using global::System.Xml.Linq;
    using GarmeFen.Core.Resources;
    using ObmeDor.UI.Resources.TypeInfo;
    using Pelvazo.Serialization;
    using Pelvazo.Text.Xml;

    public class UpgradeFromV2021P2SageAccountantSolutionMetadata : ModelResourcePropertiesUpgrader
    {
        public override Version FromVersion => ModelResourceVersion.V2021P2;
        public override Version ToVersion => ModelResourceVersion.V2021P3;

        protected override void Upgrade(Guid modelResourceId, XElement modelResourcePropertiesElement, JsonObject json)
        {
            // Element is given the path SolutionMetadata then Id. The ?. below lets models without
            // that element pass through unchanged.
            var solutionMetadataIdElement = modelResourcePropertiesElement.Element("SolutionMetadata", "Id");

            if (solutionMetadataIdElement?.Value == "Pelvazo Technology Pty Ltd.SageAccountantSolution")
                solutionMetadataIdElement.Value = "Pelvazo Technology Pty Ltd.AccountantSolutionV3";
        }
        
        protected override void Downgrade(Guid modelResourceId, XElement modelResourcePropertiesElement, JsonObject json)
        {
        }
    }
}
