/*
 * Moves hierarchy analytics objects (SHierarchyAnalytics) from V2017P1R06 to V2017P1R07 by
 * replacing the plain Description and Name strings with localizable-string JSON from the injected
 * StringToLocalizableStringUpgrader. The class has no access modifier, so it is internal to its
 * assembly, and the two edits are independent and happen in place on the passed object.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources.TypeInfo;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2017P1R07
{
    [Component(ComponentLifestyle.SingleInstance)]
    class From2017P1R06UpgradeDescriptionAndName : IJObjectUpgrader, IJObjectUpgradeTransform
    {
        private readonly StringToLocalizableStringUpgrader stringToLocalizableStringUpgrader;

        public From2017P1R06UpgradeDescriptionAndName(
            StringToLocalizableStringUpgrader stringToLocalizableStringUpgrader)
        {
            this.stringToLocalizableStringUpgrader = stringToLocalizableStringUpgrader;
        }

        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            // Description is converted before Name, but neither step reads the other's output, so
            // swapping them changes nothing.
            UpgradeDescription(json);
            UpgradeName(json);
        }

        private void UpgradeName(JsonObject json)
        {
            // Read with ValueAs and converted without a null check, unlike the relationship
            // upgrader, which leaves a null Name alone.
            string name = json.ValueAs<string>("Name");
            JsonObject localizableNameJson = this.stringToLocalizableStringUpgrader.SLocalizableJsonFromValue(name);
            json["Name"] = localizableNameJson;
        }

        private void UpgradeDescription(JsonObject json)
        {
            string description = json.ValueAs<string>("Description");
            JsonObject localizableDescriptionJson = this.stringToLocalizableStringUpgrader.SLocalizableJsonFromValue(description);
            json["Description"] = localizableDescriptionJson;
        }

        // Serialization.Upgraders.IJObjectUpgradeTransform implementation.
        public bool CanUpgrade(string qualifiedClassName)
        {
            return qualifiedClassName == "ObmeDor.SerializationModel.SHierarchyAnalytics, ObmeDor.SerializationModel";
        }

        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            throw new global::System.NotImplementedException();
        }

        public global::System.Version FromVersion => PipelineResourceVersion.V2017P1R06;
        public global::System.Version ToVersion => PipelineResourceVersion.V2017P1R07;
    }
}
