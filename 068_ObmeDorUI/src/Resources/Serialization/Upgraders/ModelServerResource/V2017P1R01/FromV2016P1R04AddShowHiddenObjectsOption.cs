/*
 * Upgrades serialized SAnalysisServicesConnectionInfo objects from V2016P1R04 to V2017P1R01 by
 * adding a ShowHiddenObjects flag.
 */
using System;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources.TypeInfo;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.ModelServerResource.V2017P1R01
{
    public class FromV2016P1R04AddShowHiddenObjectsOption : IJObjectUpgrader, IJObjectUpgradeTransform
    {
        public Version FromVersion => MicrosoftModelServerResourceVersion.V2016P1R04;
        public Version ToVersion => MicrosoftModelServerResourceVersion.V2017P1R01;

        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            // Overwrites any existing value, so every upgraded connection ends with the flag
            // false.
            json["ShowHiddenObjects"] = false;
        }

        /// <summary>
        /// Matches only the exact qualified name of SAnalysisServicesConnectionInfo, not the model
        /// server types.
        /// </summary>
        public bool CanUpgrade(string qualifiedClassName)
        {
            return qualifiedClassName == ClassNameProvider.NonUiSerializationModel.SAnalysisServicesConnectionInfo.QualifiedType.QualifiedTypeName;
        }

        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            throw new NotImplementedException();
        }
    }
}
