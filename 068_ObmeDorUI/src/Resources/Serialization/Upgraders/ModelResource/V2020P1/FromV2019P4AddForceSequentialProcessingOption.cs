/*
 * Upgrades a serialized SProcessConfiguration from V2019P4 to V2020P1 by making sure its Options
 * object holds a ForceSequentialProcessing flag.
 */
using System;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources.TypeInfo;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.ModelResource.V2020P1
{
    internal class FromV2019P4AddForceSequentialProcessingOption : IJObjectUpgrader,IJObjectUpgradeTransform
    {
        public Version FromVersion => ModelResourceVersion.V2019P4;
        public Version ToVersion => ModelResourceVersion.V2020P1;

        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            // An existing non-null value is kept and only a null becomes false, so the step is
            // harmless on a configuration that already has the option.
            json.ValueAs<JsonObject>("Options")["ForceSequentialProcessing"] = json.ValueAs<JsonObject>("Options")["ForceSequentialProcessing"] ?? false;
        }

        public bool CanUpgrade(string qualifiedClassName)
        {
            return qualifiedClassName == ClassNameProvider.NonUiSerializationModel.SProcessConfiguration.QualifiedType.QualifiedTypeName;
        }

        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            throw new NotImplementedException();
        }
    }
}
