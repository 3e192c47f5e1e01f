/*
 * Moves CDM column objects from V2019P4 to V2019P5 by giving each a Description holding a
 * localizable wrapper around the empty string, built by the injected
 * StringToLocalizableStringUpgrader.
 */
using Autofac.AttributeExtensions;
using System;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources.TypeInfo;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2019P5
{
    [Component(ComponentLifestyle.SingleInstance)]
    public class FromV2019P4AddCdmColumnDescriptionUpgrader : IJObjectUpgrader, IJObjectUpgradeTransform
    {
        readonly StringToLocalizableStringUpgrader localizableStringUpgrader;

        public FromV2019P4AddCdmColumnDescriptionUpgrader(StringToLocalizableStringUpgrader localizableStringUpgrader)
        {
            this.localizableStringUpgrader = localizableStringUpgrader;
        }

        public Version FromVersion => PipelineResourceVersion.V2019P4;

        public Version ToVersion => PipelineResourceVersion.V2019P5;

        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            JsonObject localizableString = this.localizableStringUpgrader.SLocalizableJsonFromValue(string.Empty);
            // The assignment overwrites any Description already present; the old value is neither
            // read nor kept.
            json["Description"] = localizableString;
        }

        public bool CanUpgrade(string qualifiedClassName)
        {
            // Only SCdmColumn objects, matched by exact assembly-qualified name, receive the new
            // member.
            return qualifiedClassName == "ObmeDor.SerializationModel.SCdmColumn, ObmeDor.SerializationModel";
        }

        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            throw new NotImplementedException();
        }
    }
}
