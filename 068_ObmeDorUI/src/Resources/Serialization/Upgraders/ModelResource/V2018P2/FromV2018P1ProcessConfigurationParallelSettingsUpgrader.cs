/*
 * Upgrades a serialized SProcessConfiguration from V2018P1 to V2018P2 by adding
 * InheritParallelSettingsFromModel to its Options object.
 */
using System;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources.TypeInfo;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.ModelResource.V2018P2
{
    public class FromV2018P1ProcessConfigurationParallelSettingsUpgrader : IJObjectUpgrader, IJObjectUpgradeTransform
    {
        public Version FromVersion => ModelResourceVersion.V2018P1;
        public Version ToVersion => ModelResourceVersion.V2018P2;

        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            // The value is always false and replaces any existing one; it is written into the
            // existing Options object, which must be present.
            json.ValueAs<JsonObject>("Options")["InheritParallelSettingsFromModel"] = false;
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
