/*
 * Gives each serialized pipeline column a Description property when it moves from V2019P1 to
 * V2019P2. The injected StringToLocalizableStringUpgrader wraps an empty string in its
 * localizable-string JSON form, so every upgraded column starts with an empty description.
 * CanUpgrade matches only the column class name.
 */
using System;
using GarmeFen.Core.Resources;
using Pelvazo.Serialization;
using ObmeDor.UI.Resources.TypeInfo;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.CommonPipelineDefinitionResource.V2019P2
{
    public class FromV2019P1AddColumnDescriptionUpgrader : IJObjectUpgrader
    {
        /// <summary>
        /// Shared with other column upgraders so that descriptions and names use the same
        /// localizable JSON layout.
        /// </summary>
        private readonly StringToLocalizableStringUpgrader localizableStringUpgrader;

        public FromV2019P1AddColumnDescriptionUpgrader(
            StringToLocalizableStringUpgrader localizableStringUpgrader)
        {
            this.localizableStringUpgrader = localizableStringUpgrader;
        }

        public Version FromVersion  => CommonPipelineDefinitionResourceVersion.V2019P1;
        
        public Version ToVersion => CommonPipelineDefinitionResourceVersion.V2019P2;

        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            var sLocalizable =
                localizableStringUpgrader.SLocalizableJsonFromValue(string.Empty);
            // Assigning overwrites any Description already present; it is not merged with the old
            // value.
            json["Description"] = sLocalizable;
        }
 
        public bool CanUpgrade(string qualifiedClassName)
        {
            return qualifiedClassName == "ObmeDor.SerializationModel.SCommonPipelineColumn, ObmeDor.SerializationModel";
        }

        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            throw new NotImplementedException();
        }
    }
}
