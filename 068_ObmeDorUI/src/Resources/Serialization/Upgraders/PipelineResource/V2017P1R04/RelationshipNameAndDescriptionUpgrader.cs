/*
 * Moves pipeline and flexible relationship objects from V2017P1R03 to V2017P1R04 by wrapping their
 * plain Name and Description strings in localizable-string JSON from the injected
 * StringToLocalizableStringUpgrader. Name is read with SafeValueAs and converted only when a value
 * comes back, while Description is read with ValueAs and always replaced. Both edits are made in
 * place on the passed object.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources.TypeInfo;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2017P1R04
{
    [Component(ComponentLifestyle.SingleInstance)]
    public class RelationshipNameAndDescriptionUpgrader : IJObjectUpgrader, IJObjectUpgradeTransform
    {
        private readonly StringToLocalizableStringUpgrader stringToLocalizableStringUpgrader;

        public RelationshipNameAndDescriptionUpgrader(StringToLocalizableStringUpgrader stringToLocalizableStringUpgrader)
        {
            this.stringToLocalizableStringUpgrader = stringToLocalizableStringUpgrader;
        }

        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            this.ConvertStringsToSLocalizableSrings(json);
        }

        private void ConvertStringsToSLocalizableSrings(JsonObject json)
        {
            UpgradeName(json);
            UpgradeDescription(json);
        }

        private void UpgradeName(JsonObject json)
        {
            // SafeValueAs is used here rather than ValueAs so a null result can be tested below;
            // on null the Name member is left exactly as it was, with no localizable wrapper
            // added.
            string name = json.SafeValueAs<string>("Name");

            // Do not show empty name value in migrated resource.
            if (name != null)
            {
                JsonObject localizableNameJson = this.stringToLocalizableStringUpgrader.SLocalizableJsonFromValue(name);
                json["Name"] = localizableNameJson;
            }
        }

        private void UpgradeDescription(JsonObject json)
        {
            // Unlike Name, Description gets no null check: whatever ValueAs returns is passed
            // straight to the localizable-string builder.
            string description = json.ValueAs<string>("Description");
            JsonObject localizableDescriptionJson = this.stringToLocalizableStringUpgrader.SLocalizableJsonFromValue(description);
            json["Description"] = localizableDescriptionJson;
        }

        // Serialization.Upgraders.IJObjectUpgradeTransform implementation.
        public bool CanUpgrade(string qualifiedClassName)
        {
            bool isPipelineRelationship = qualifiedClassName == "ObmeDor.SerializationModel.SPipelineRelationship, ObmeDor.SerializationModel";
            bool isFlexibleRelationship = qualifiedClassName == "ObmeDor.SerializationModel.SFlexibleRelationship, ObmeDor.SerializationModel";
            // Either of the two qualified class names selects this transform; both tests use exact
            // string equality.
            return isPipelineRelationship || isFlexibleRelationship;
        }

        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            throw new global::System.NotImplementedException();
        }

        public global::System.Version FromVersion => PipelineResourceVersion.V2017P1R03;
        public global::System.Version ToVersion => PipelineResourceVersion.V2017P1R04;
    }
}
