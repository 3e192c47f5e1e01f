/*
 * Upgrades a serialized SModel from V2016P1R03 to V2017P1R01. It turns the plain-string display
 * name and description into localizable-string JSON, then retags the Name object. Upgrade rewrites
 * Name.Display and Description in place through the injected StringToLocalizableStringUpgrader,
 * then overwrites the "$type" of the Name object.
 */
using System;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources.TypeInfo;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.ModelResource.V2017P1R01
{
    public class FromV2016P1R03ModelNameAndDescriptionUpgrader : IJObjectUpgrader, IJObjectUpgradeTransform
    {
        /// <summary>
        /// Shared converter that turns a single string value into the localizable-string JSON
        /// stored back into the model; both UpgradeDisplayName and UpgradeDescription depend on it.
        /// </summary>
        private StringToLocalizableStringUpgrader stringToLocalizableStringUpgrader;
        public FromV2016P1R03ModelNameAndDescriptionUpgrader(StringToLocalizableStringUpgrader stringToLocalizableStringUpgrader)
        {
            this.stringToLocalizableStringUpgrader = stringToLocalizableStringUpgrader;
        }
        public Version FromVersion => ModelResourceVersion.V2016P1R03;
        public Version ToVersion => ModelResourceVersion.V2017P1R01;

        /// <summary>
        /// Both conversions read the existing strings before the Name object's type tag is
        /// replaced, and both expect a Name object that holds a Display string.
        /// </summary>
        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            ConvertStringsToSLocalizableSrings(json);
            json.ValueAs<JsonObject>("Name")["$type"] = ClassNameProvider.NonUiSerializationModel.SModelName.JsonType;
        }

        private void ConvertStringsToSLocalizableSrings(JsonObject json)
        {
            UpgradeDisplayName(json);
            UpgradeDescription(json);
        }

        private void UpgradeDescription(JsonObject json)
        {
            var descriptionValue = json.ValueAs<string>("Description");
            var sLocalizableString = this.stringToLocalizableStringUpgrader.SLocalizableJsonFromValue(descriptionValue);
            json["Description"] = sLocalizableString;
        }

        /// <summary>
        /// Reads Name.Display as a string and writes the converted JSON back under the same key, so
        /// Display changes from a string to an object.
        /// </summary>
        private void UpgradeDisplayName(JsonObject json)
        {
            var nameValue = json.ValueAs<JsonObject>("Name").ValueAs<string>("Display");
            var sLocalizableString = this.stringToLocalizableStringUpgrader.SLocalizableJsonFromValue(nameValue);
            json.ValueAs<JsonObject>("Name")["Display"] = sLocalizableString;
        }

        /// <summary>
        /// Matches only the exact qualified type name of SModel.
        /// </summary>
        public bool CanUpgrade(string qualifiedClassName)
        {
            return qualifiedClassName == ClassNameProvider.NonUiSerializationModel.SModel.QualifiedType.QualifiedTypeName;
        }

        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            throw new NotImplementedException();
        }
    }
}
