/*
 * Moves a serialized pipeline from V2017P1R02 to V2017P1R03 by turning two plain strings,
 * Name.Display and Description, into localizable-string JSON built by the injected
 * StringToLocalizableStringUpgrader, then stamping the Name object with the SPipelineName type
 * name. CanUpgrade limits it to objects tagged with the SPipeline qualified class name, and
 * Upgrade edits the passed JsonObject in place without using the logger.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources.TypeInfo;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2017P1R03
{
    [Component(ComponentLifestyle.SingleInstance)]
    public class PipelineNameAndDescriptionUpgrader : IJObjectUpgrader, IJObjectUpgradeTransform
    {
        /// <summary>
        /// Builds the localizable-string JSON for both converted fields.
        /// </summary>
        private readonly StringToLocalizableStringUpgrader stringToLocalizableStringUpgrader;

        public PipelineNameAndDescriptionUpgrader(StringToLocalizableStringUpgrader stringToLocalizableStringUpgrader)
        {
            this.stringToLocalizableStringUpgrader = stringToLocalizableStringUpgrader;
        }

        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            // Both fields are replaced in place; the Name object itself stays, and only its
            // Display member and $type change.
            this.ConvertStringsToSLocalizableSrings(json);
            json.ValueAs<JsonObject>("Name")["$type"] = "ObmeDor.SerializationModel.SPipelineName, ObmeDor.SerializationModel";
        }

        private void ConvertStringsToSLocalizableSrings(JsonObject json)
        {
            UpgradeDisplayName(json);
            UpgradeDescription(json);
        }

        private void UpgradeDescription(JsonObject json)
        {
            string description = json.ValueAs<string>("Description");
            var localizableDescriptionJson = this.stringToLocalizableStringUpgrader.SLocalizableJsonFromValue(description);
            json["Description"] = localizableDescriptionJson;
        }

        private void UpgradeDisplayName(JsonObject json)
        {
            // Display lives inside the Name object, so the value is read from and written back
            // through that nested object rather than the root.
            string displayName = json.ValueAs<JsonObject>("Name").ValueAs<string>("Display");
            var localizableDisplayNameJson = this.stringToLocalizableStringUpgrader.SLocalizableJsonFromValue(displayName);
            json.ValueAs<JsonObject>("Name")["Display"] = localizableDisplayNameJson;
        }

        public bool CanUpgrade(string qualifiedClassName)
        {
            // Plain ordinal string equality on the full assembly-qualified name; any other
            // spelling does not match.
            return qualifiedClassName == "ObmeDor.SerializationModel.SPipeline, ObmeDor.SerializationModel";
        }

        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            throw new global::System.NotImplementedException();
        }

        public global::System.Version FromVersion => PipelineResourceVersion.V2017P1R02;
        public global::System.Version ToVersion => PipelineResourceVersion.V2017P1R03;
    }
}
